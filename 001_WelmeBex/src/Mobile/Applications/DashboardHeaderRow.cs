using System;
using System.CodeDom.Compiler;
using Foundation;
using WelmeBex.Utilities;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    [Register("DashboardHeaderRow")]
    public class DashboardHeaderRow : UITableViewCell
    {
        public static readonly string CellReuseIdentifier = "DashboardHeader";
        public new static readonly NSString Key = new NSString(CellReuseIdentifier);
        public new static UINib Nib;
        internal static readonly float PreferredHeight;

        static DashboardHeaderRow()
        {
            Nib = UINib.FromName("DashboardHeaderRow", NSBundle.MainBundle);
            PreferredHeight = DashboardActiveVehicleRow.PreferredHeight + 45 + 15;
        }

        protected DashboardHeaderRow(IntPtr handle) : base(handle)
        {
        }

        private EventHandler helpButtonHandler;

        public void InitializeCell(string headerText, Action helpButtonClicked)
        {
            headerRowLabel.Text = headerText;
            helpButton.SetImage(UIImage.FromBundle("help_button.png"), UIControlState.Normal);
            if (helpButtonHandler != null)
                helpButton.TouchUpInside -= helpButtonHandler;
            helpButtonHandler = (o, e) => helpButtonClicked();
            helpButton.TouchUpInside += helpButtonHandler;
        }

        [Outlet]
        private UILabel headerRowLabel { set; get; }

        [Outlet]
        [GeneratedCode("iOS Designer", "1.0")]
        private UIButton helpButton { set; get; }

        private void ReleaseDesignerOutlets()
        {
        }
    }
}
