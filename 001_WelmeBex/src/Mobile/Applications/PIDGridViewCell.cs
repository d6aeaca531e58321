using System;
using System.CodeDom.Compiler;
using CoreGraphics;
using Foundation;
using UIKit;
using WelmeBex.Utilities;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	[Register ("PIDGridViewCell")]
	public class PIDGridViewCell : UITableViewCell
	{
		public static readonly NSString Key = new NSString ("PIDGridViewCell");
		public static readonly UINib Nib;

		static PIDGridViewCell ()
		{
			Nib = UINib.FromName ("PIDGridViewCell", NSBundle.MainBundle);
		}

		public PIDGridViewCell (IntPtr handle) : base (handle)
		{
			styleCell ();
		}

		public static void RegisterCell(UITableView tableView) {
			tableView.RegisterNibForCellReuse (Nib, PIDGridViewCell.Key);
		}

		public void SetValues(PID pid, string pidValue, PIDStatistics statistics, UnitSystem unitSystem) {
			PidNameLabel.Text = pid.ShortName;
			ValueLabel.Text = pidValue;

			if (statistics != null) {
				MinLabel.Text = statistics.Minimum.ToDisplayValue(unitSystem);
				MaxLabel.Text = statistics.Maximum.ToDisplayValue(unitSystem);
				MeanLabel.Text = statistics.Average.ToDisplayValue(unitSystem);
			} else {
				SetLabelToNoValue(MinLabel);
				SetLabelToNoValue(MaxLabel);
				SetLabelToNoValue(MeanLabel);
			}
		}

		private void styleCell() {
			UIView bg = new UIView (ContentView.Bounds);

			bg.BackgroundColor = UIColor.DarkGray;
			SelectedBackgroundView = bg;
		}

		private static void SetLabelToNoValue(UILabel label) {
			label.Text = "--";
		}

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private UILabel MaxLabel { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private UILabel MeanLabel { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private UILabel MinLabel { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private UILabel PidNameLabel { get; set; }

		[Outlet]
		[GeneratedCode ("iOS Designer", "1.0")]
		private UILabel ValueLabel { get; set; }
	}
}
