using MonoTouch.Dialog;
using UIKit;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// A row for one of several items to choose: its text (<see cref="StyledStringElement.Value"/>), and a check
    /// mark while it is chosen; tapping it chooses it or not. It keeps the item it stands for.
    /// </summary>
    public class DataContextRadio : StyledStringElement
    {
        /// <summary>
        /// The row of the item (a parameter given is the item that logs it).
        /// </summary>
        public DataContextRadio(LoggableItem dataContext) : base(null)
        {
            DataContext = dataContext;
            Tapped += () => Selected = !Selected;
        }

        /// <summary>
        /// The item the row stands for.
        /// </summary>
        public object DataContext { get; private set; }

        /// <summary>
        /// Whether the item is chosen.
        /// </summary>
        public new bool Selected { get; set; }

        /// <summary>
        /// The cell: the text, checked while the item is chosen.
        /// </summary>
        public override UITableViewCell GetCell(UITableView tv)
        {
            UITableViewCell cell = new UITableViewCell(UITableViewCellStyle.Default, GetType().Name);
            cell.TextLabel.Text = Value;
            cell.Accessory = Selected ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None;
            return cell;
        }
    }
}
