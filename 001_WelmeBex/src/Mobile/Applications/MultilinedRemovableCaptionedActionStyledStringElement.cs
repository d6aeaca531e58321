using System;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// A row with a caption and a text of several lines under it: tapping the row runs its action, and its Delete
    /// button runs its removal.
    /// </summary>
    public class MultilinedRemovableCaptionedActionStyledStringElement : StyledStringElement
    {
        private readonly string text;
        private readonly Action removed;

        /// <summary>
        /// The row with its caption and text; tapped runs when the row is tapped, removed when Delete is.
        /// </summary>
        public MultilinedRemovableCaptionedActionStyledStringElement(string caption, string text, Action tapped, Action removed, UITableViewCellStyle style)
            : base(caption, text, style)
        {
            this.text = text;
            this.removed = removed;
            this.Tapped += tapped;
        }

        /// <summary>
        /// The cell: the caption and, on the lines under it, the text; then the Delete button.
        /// </summary>
        public override UITableViewCell GetCell(UITableView tv)
        {
            UITableViewCell cell = base.GetCell(tv);
            cell.TextLabel.Text = this.Caption + Environment.NewLine + this.text;
            cell.TextLabel.Lines = 0;

            UIButton deleteButton = new UIButton();
            deleteButton.SetTitle("Delete", UIControlState.Normal);
            deleteButton.TouchUpInside += (sender, e) => this.removed();
            cell.ContentView.AddSubview(deleteButton);
            return cell;
        }
    }
}
