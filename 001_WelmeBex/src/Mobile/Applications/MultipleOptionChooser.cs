/*
 * Presents a list of options as rows of a dialog, with Cancel and Done bar buttons. Each option's
 * row shows its ToString text, and the rows have alternating background shades. Either button
 * dismisses the popover and raises DismissViewController, and Done passes a not-canceled flag.
 * Listeners then read SelectedOptions, which maps the section's selected row indices back to the
 * options list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using MonoTouch.Dialog;
using WelmeBex.Utilities;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public partial class MultipleOptionChooser<T> 
    {
        private VersionAwareSection section;
        private List<T> options;
        private string sectionTitle;
        private string dialogTitle;

        public MultipleOptionChooser(List<T> options, string sectionTitle = null, string dialogTitle = null, List<T> selectedOptions = null)
        {
            this.options = options;
            this.sectionTitle = sectionTitle;
            this.dialogTitle = dialogTitle;

            // The dialog is built once, here; changing options afterwards does not rebuild its
            // rows.
            create(selectedOptions);
        }

        private void create(List<T> selectedOptions)
        {
            section = new VersionAwareSection();

            var titleStyle = UITableViewCellStyle.Default;
            // Each element is paired with its option. Tapping a row runs an empty action, and the
            // None selection style keeps the row from highlighting.
            var elements = options.Select(item => new
            {
                Element = new UserInterface.StyledStringElement(item.ToString(), () => { }, titleStyle) {SelectionStyle = UITableViewCellSelectionStyle.None},
                Item = item
            }).ToList();

            for (var i = 0; i < elements.Count; i++)
                elements[i].Element.BackgroundColor = UIColor.FromWhiteAlpha(1f - 0.1f * (i % 2), 0.8f);

            var sectionAndReason = section.SectionAndReason;

            // When the section offers no nested sections, the rows go straight into it. Otherwise
            // they go into the last of the nested sections.
            if (sectionAndReason == null || sectionAndReason.Item1 == null)
            {
                try
                {
                    // Any exception thrown while the rows are added is discarded, and the dialog
                    // is still built, without those rows.
                    section.Add(elements.Select(item => (Element)item.Element).ToArray());
                }
                catch { }
            }
            else
            {
                var optionsSection = sectionAndReason.Item1.LastOrDefault();

                try
                {
                    optionsSection.AddAll(elements.Select(item => (Element)item.Element).ToArray());
                }
                catch { }
            }

            // Both buttons are 50 by 30 points with 5-point insets, and use a bold font at the
            // dialog's cell font size.
            var continueButton = new UIButton {BackgroundColor = UIColor.Blue, Frame = new CGRect(0, 0, 50, 30), ContentEdgeInsets = new UIEdgeInsets(5, 5, 5, 5), Font = UIFont.BoldSystemFontOfSize(DialogController.DefaultCellStyler.ElementFontSize)};
            var cancelButton = new UIButton { BackgroundColor = UIColor.Red, Frame = new CGRect(0, 0, 50, 30), ContentEdgeInsets = new UIEdgeInsets(5, 5, 5, 5), Font = UIFont.BoldSystemFontOfSize(DialogController.DefaultCellStyler.ElementFontSize) };

            continueButton.TouchUpInside += ContinueButton_TouchUpInside;
            cancelButton.TouchUpInside += CancelButton_TouchUpInside;

            continueButton.SetTitle(DynamicText.Done, UIControlState.Normal);
            cancelButton.SetTitle(DynamicText.Cancel, UIControlState.Normal);
            continueButton.SetTitleColor(UIColor.LightGray, UIControlState.Highlighted);
            cancelButton.SetTitleColor(UIColor.LightGray, UIControlState.Highlighted);

            // The dialog is titled with sectionTitle, and the system back button is hidden so that
            // only Cancel and Done close it.
            controller = new DialogController(sectionTitle, section)
            {
                HidesBackButton = true,
                NavigationItem =
                {
                    LeftBarButtonItem = new UIBarButtonItem(cancelButton),
                    RightBarButtonItem = new UIBarButtonItem(continueButton)
                }
            };
        }

        /// <summary>
        /// Done and Cancel both dismiss and raise DismissViewController; Done's handlers read
        /// SelectedOptions.
        /// </summary>
        private void ContinueButton_TouchUpInside(object sender, EventArgs e)
        {
            DialogController.Popover.Dismiss(true);
            OnDismissViewController(new CanceledEventArgs(false));
        }

        private void CancelButton_TouchUpInside(object sender, EventArgs e)
        {
            DialogController.Popover.Dismiss(true);
            OnDismissViewController(new CanceledEventArgs());
        }

        #region Internal Properties
        internal List<T> SelectedOptions
        {
            get
            {
                var selectedIndices = section.SelectedIndexAndValues;

                // Each selected index is taken as a position in options. For example, with options
                // [A, B, C] and indices 0 and 2, the result is [A, C], in the section's order.
                return selectedIndices.Select(v => options[v.Item1]).ToList();
            }
        }
        #endregion

        #region Public Events
        public event EventHandler<CanceledEventArgs> DismissViewController;

        protected void OnDismissViewController(CanceledEventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null call.
            var dismissHandler = DismissViewController;

            if (dismissHandler != null) dismissHandler(this, e);
        }
        #endregion
    }
}
