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

		/// <summary>
		/// The cell the table makes for <see cref="Key"/>: its labels are built in code (there is no nib).
		/// </summary>
		public PIDGridViewCell (IntPtr handle) : base (handle)
		{
			createLabels ();
			styleCell ();
		}

		public static void RegisterCell(UITableView tableView) {
			tableView.RegisterClassForCellReuse (typeof (PIDGridViewCell), PIDGridViewCell.Key);
		}

		public void SetValues(PID pid, string pidValue, PIDStatistics statistics, UnitSystem unitSystem) {
			PidNameLabel.Text = pid.Name;
			ValueLabel.Text = pidValue;

			if (statistics != null) {
				MinLabel.Text = pid.FormatNumber(statistics.Minimum);
				MaxLabel.Text = pid.FormatNumber(statistics.Maximum);
				MeanLabel.Text = pid.FormatNumber(statistics.Average);
			} else {
				SetLabelToNoValue(MinLabel);
				SetLabelToNoValue(MaxLabel);
				SetLabelToNoValue(MeanLabel);
			}
		}

		/// <summary>
		/// The name, value, minimum, mean and maximum labels, side by side in the content view.
		/// </summary>
		private void createLabels() {
			PidNameLabel = new UILabel ();
			ValueLabel = new UILabel ();
			MinLabel = new UILabel ();
			MeanLabel = new UILabel ();
			MaxLabel = new UILabel ();
			ContentView.AddSubviews (PidNameLabel, ValueLabel, MinLabel, MeanLabel, MaxLabel);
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
