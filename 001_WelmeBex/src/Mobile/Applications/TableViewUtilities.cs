using System;
using System.Linq;
using CoreGraphics;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Shared table layout and styling helpers.
    /// </summary>
    public static partial class TableViewUtilities
    {
        /// <summary>
        /// The background of the rows that stand for an empty list (and of the action rows below a list).
        /// </summary>
        public static readonly UIColor EmptyListColor = new UIColor(red: 1f, green: 1f, blue: 1f, alpha: 0.1f);

        /// <summary>
        /// The text colour of a log's debug messages.
        /// </summary>
        public static UIColor GetMessageColor()
        {
            return UIColor.Blue;
        }

        /// <summary>
        /// The text colour of a log's fatal errors.
        /// </summary>
        public static UIColor GetExceptionColor()
        {
            return UIColor.Red;
        }

        /// <summary>
        /// The background of the iPad menu's rows: clear, so the table's colour shows through.
        /// </summary>
        public static readonly UIColor DefaultBackgroundColor = UIColor.FromWhiteAlpha(0f, 0f);

        /// <summary>
        /// A very light grey: the background of the iPad menu's table.
        /// </summary>
        public static readonly UIColor PLXSuperLightGrey = UIColor.FromWhiteAlpha(0.95f, 1f);

        /// <summary>
        /// A dark grey: the navigation bars of the iPad's screens.
        /// </summary>
        public static readonly UIColor PLXLightDarkGreyToolbarColor = UIColor.FromWhiteAlpha(0.3f, 1f);

        /// <summary>
        /// Nearly white: the titles and buttons on the dark bars.
        /// </summary>
        public static readonly UIColor PLXAlmostWhite = UIColor.FromWhiteAlpha(0.98f, 1f);

        /// <summary>
        /// The badge that marks a menu row with something new to see: a small dot at the top left corner.
        /// </summary>
        public static UIImageView CreateNotificationUIImageView() {
            return new UIImageView(new CGRect(0, 0, 10, 10)) { Image = UIImage.FromBundle("images/notification_badge") };
        }

        /// <summary>
        /// Sets the frame property of the UITableView's footer view to fill the edge.
        /// </summary>
        /// <param name="root">The root whose table view holds the footer.</param>
        /// <param name="tableViewFrame">Table view frame.</param>
        public static void SetUIFooterViewFrame(RootElement root, CGRect tableViewFrame) {
            // The label is inset 8 points on each side; for example a 320-wide table gives a
            // 304-wide label.
            var padding = 8f; //side padding

            // Does nothing when there is no table view or the footer is not a UIFooterView.
            var footerView = root.TableView?.TableFooterView as UIFooterView;
            footerView?.SetLabelFrame(new CGRect (
                padding,
                0,
                tableViewFrame.Width - 2 * padding,
                footerView.Frame.Height
            ));
        }

        /// <summary>
        /// Only RootElements one level deep are changed; passing null clears the handler.
        /// </summary>
        public static void SetSubRootsCreateOnRootSelected(RootElement root, Func<RootElement, UIViewController> createOnSelected = null) {
            foreach (var subRoot in root.SelectMany(s => s.Elements).OfType<RootElement>())
                subRoot.createOnSelected = createOnSelected;
        }

        public static class Appearance
        {
            #region Colors and Fonts
            public static UIColor SeparatorColor =
                new UIColor(red: 1f, green: 0.996f, blue: 0f, alpha: 0.35f);
            public static UIColor CellDetailColor =
                new UIColor(red: 0.0f, green: 0.224f, blue: 0.584f, alpha: 0.65f);
            /// <summary>
            /// A blue component of 2.0 is above the usual 0 to 1 range; it is used as given.
            /// </summary>
            public static UIColor CellTextColor =
                new UIColor(red: 0.0f, green: 0.224f, blue: 2.0f, alpha: 0.75f);
            public static UIColor HeaderFooterTextColor =
                new UIColor(red: 1, green: 1, blue: 1, alpha: 1f);
            public static UIColor CellSelectedBackgroundColor =
                new UIColor(red: 1, green: 1, blue: 1, alpha: 0.375f);

            public static readonly UIFont StyledElementFont = UIFont.SystemFontOfSize(17);
            public static readonly UIFont StyledElementBoldFont = UIFont.BoldSystemFontOfSize(17);

            public static readonly nfloat ButtonHeight = 44;
            #endregion

            /// <summary>
            /// Gives a dialog the iPad menu's look: the separators in the separator colour.
            /// </summary>
            public static void StyleDialogForiPad(DialogViewController dialog) {
                dialog.TableView.SeparatorColor = SeparatorColor;
            }

            /// <summary>
            /// Gives a navigation controller the iPad's bar: opaque, in the toolbar grey, with light titles.
            /// </summary>
            public static void StyleDialogForiPad(UINavigationController navigationController) {
                navigationController.NavigationBar.Translucent = false;
                navigationController.NavigationBar.BarTintColor = PLXLightDarkGreyToolbarColor;
                navigationController.NavigationBar.TintColor = PLXAlmostWhite;
            }

            /// <summary>
            /// Colours both the cell background and any detail text; labels that are missing are
            /// skipped.
            /// </summary>
            public static void Apply(UITableViewCell cell) {
                cell.TintColor = CellDetailColor;
                cell.BackgroundColor = CellSelectedBackgroundColor;
                if (cell.TextLabel != null)
                {
                    cell.TextLabel.TextColor = CellTextColor;
                }
                if (cell.DetailTextLabel != null)
                {
                    cell.DetailTextLabel.TextColor = CellDetailColor;
                }

                cell.MultipleTouchEnabled = true;
            }
            /// <summary>
            /// With setHeight false the table's existing row height is kept.
            /// </summary>
            public static void Apply(UITableView tableView, bool setHeight = true) {
                tableView.SeparatorColor = SeparatorColor;
                tableView.ScrollEnabled = true;

                if (setHeight)
                    tableView.RowHeight = ButtonHeight;
            }


            /// <summary>
            /// Assumes TextLabel is present; it is not checked for null here.
            /// </summary>
            public static void Apply(UITableViewHeaderFooterView headerFooterView) {
                headerFooterView.TextLabel.TextColor = HeaderFooterTextColor;
                headerFooterView.ContentView.BackgroundColor = CellSelectedBackgroundColor;
            }

            /// <summary>
            /// Applies several extra appearance settings to the given table view, chiefly with respect to interoperating
            /// with UIControl subviews.
            /// </summary>
            /// <param name="tableView">The table view to manipulate.</param>
            public static void StyleiPadMasterView(UITableView tableView) {
                // Touches go straight to controls inside cells and cannot be taken over by
                // scrolling, so buttons and switches respond at once.
                tableView.DelaysContentTouches = false;
                tableView.CanCancelContentTouches = false;
            }

            /// <summary>
            /// Applies styling appropriate to an iPad view controller.
            /// </summary>
            /// <param name="navigationController">The view controller to style.</param>
            public static void StyleiPadViewController(UINavigationController navigationController) {
                navigationController.SetNavigationBarHidden(false, false);
            }

            public static void StyleiPhoneMainView(MainViewControlleriPhone viewController) {
                viewController.NavigationController.SetNavigationBarHidden(false, false);
            }

            public static void SetCellBackgroundColor(StyledStringElement element) {
                element.BackgroundColor = CellSelectedBackgroundColor;
                element.TextColor = CellTextColor;
            }
        }

        /// <summary>
        /// A section of one row showing the text over as many lines as it needs.
        /// </summary>
        public static Section CreateMultilineElement(string text) {
            return new Section() { new MultilineElement(text) };
        }

        /// <summary>
        /// A section whose rows stand one under the other, such as the key-value rows of a record.
        /// </summary>
        public class StackPanelStyledElement : Section {
            /// <summary>
            /// An empty panel; rows are added to it.
            /// </summary>
            public StackPanelStyledElement() : base() {
            }
        }

        /// <summary>
        /// A row showing a key with its value beside it.
        /// </summary>
        public class KeyValueStyledStringElement : StyledStringElement {
            /// <summary>
            /// The row of a key and its value.
            /// </summary>
            public KeyValueStyledStringElement(string key, string value) : base(key, value, UITableViewCellStyle.Value1) {
            }
        }

    }

}
