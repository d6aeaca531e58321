/*
 * A table cell showing one monitor's name and whether it is available and complete. SetTestStatus
 * fills it from a TestStatus, and ReleaseDesignerOutlets disposes its views.
 */
using System;

using Foundation;
using WelmeBex.OBD2;
using WelmeBex.Resources;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	[Register("MonitorTestRow")]
	public class MonitorTestRow : UITableViewCell
	{
		public MonitorTestRow () : base()
		{
			// The cell's views, as its nib lays them out: the monitor's name, then whether it is available and
			// complete, each with its image.
			nameLabel = new UILabel ();
			availableLabel = new UILabel { Text = Localizer.S ("Available") };
			availableImage = new UIImageView ();
			completeLabel = new UILabel { Text = Localizer.S ("Complete") };
			completeImage = new UIImageView ();
			ContentView.AddSubviews (nameLabel, availableLabel, availableImage, completeLabel, completeImage);
		}

		/// <summary>
		/// Builds no views of its own; the outlets are filled from the registered native cell.
		/// </summary>
		public MonitorTestRow (IntPtr handle) : base (handle)
		{
		}

		/// <summary>
		/// The availability label and image are hidden for NotAvailable, and the image is a
		/// checkmark only for Available. The complete label and image show only when the test
		/// reported complete and the monitor is not NotAvailable, so a complete but NotAvailable
		/// test shows neither.
		/// </summary>
		public void SetTestStatus(TestStatus testStatus)
		{
			nameLabel.Text = testStatus.MonitorType.Name;

			availableLabel.Hidden = testStatus.StatusWhenAvailable == AvailabilityStatus.NotAvailable;
			availableImage.Hidden = testStatus.StatusWhenAvailable == AvailabilityStatus.NotAvailable;

			availableImage.Image = ImageLoader.LoadUiImage(testStatus.StatusWhenAvailable == AvailabilityStatus.Available ? "Checkmark" : "X");

			completeLabel.Hidden = !testStatus.ReportedComplete || (testStatus.StatusWhenAvailable == AvailabilityStatus.NotAvailable && testStatus.ReportedComplete);
			completeImage.Hidden = !testStatus.ReportedComplete || (testStatus.StatusWhenAvailable == AvailabilityStatus.NotAvailable && testStatus.ReportedComplete);
		}

		[Outlet]
		private UILabel availableLabel { get; set; }

		[Outlet]
		private UILabel completeLabel { get; set; }

		[Outlet]
		private UILabel nameLabel { get; set; }

		[Outlet]
		private UILabel continuousLabel { get; set; }

		[Outlet]
		private UIImageView availableImage { get; set; }

		[Outlet]
		private UIImageView completeImage { get; set; }

		/// <summary>
		/// Disposes and nulls each outlet that is set, so a second call finds nothing to release.
		/// </summary>
		private void ReleaseDesignerOutlets ()
		{
			if (availableLabel != null) {
				availableLabel.Dispose ();
				availableLabel = null;
			}

			if (completeLabel != null) {
				completeLabel.Dispose ();
				completeLabel = null;
			}

			if (nameLabel != null) {
				nameLabel.Dispose ();
				nameLabel = null;
			}

			if (continuousLabel != null) {
				continuousLabel.Dispose ();
				continuousLabel = null;
			}

			if (availableImage != null) {
				availableImage.Dispose ();
				availableImage = null;
			}

			if (completeImage != null) {
				completeImage.Dispose ();
				completeImage = null;
			}
		}
	}
}
