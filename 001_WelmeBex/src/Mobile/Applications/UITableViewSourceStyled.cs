using System;
using System.Collections.Generic;

using UIKit;

namespace WelmeBex.Mobile.Applications {
    public abstract class UITableViewSourceStyled : UITableViewSource {
        /// <summary>
        /// The name the styled cells (<see cref="UITableViewCellStyled"/>) are reused under.
        /// </summary>
        public const string CellKeyStyled = "UITableViewCellStyled";

        /// <summary>
        /// The height of a styled row.
        /// </summary>
        public static readonly nfloat RowHeight = 44;

        private readonly List<string> sections = new List<string>();

        /// <summary>
        /// Adds a section with the title; a source that adds none has the sections it gives itself.
        /// </summary>
        protected void AddSection(string title) {
            sections.Add(title);
        }

        /// <summary>
        /// The sections added, if any.
        /// </summary>
        public override nint NumberOfSections(UITableView tableView) {
            return sections.Count > 0 ? sections.Count : base.NumberOfSections(tableView);
        }

        /// <summary>
        /// The title of an added section.
        /// </summary>
        public override string TitleForHeader(UITableView tableView, nint section) {
            return section < sections.Count ? sections[(int)section] : base.TitleForHeader(tableView, section);
        }

        /// <summary>
        /// The cast throws if the table supplies a header that is not a
        /// UITableViewHeaderFooterView.
        /// </summary>
        public override void WillDisplayHeaderView(UITableView tableView, UIView headerView, nint section) {
            TableViewUtilities.Appearance.Apply((UITableViewHeaderFooterView)headerView);
        }

        public override void WillDisplayFooterView(UITableView tableView, UIView footerView, nint section) {
            TableViewUtilities.Appearance.Apply((UITableViewHeaderFooterView)footerView);
        }
    }
}
