using System;
using System.IO;
using System.Linq;
using UIKit;
using WelmeBex.Mobile.Resources;
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Shows a CSV log before it is exported: its name and how many lines of values it holds, with
	/// the action button below.
	/// </summary>
	public class CSVExportReviewViewController : UIViewController
	{
		private readonly UILabel fileLabel = new UILabel();

		/// <summary>
		/// The screen's action button (export).
		/// </summary>
		public UIButton InternalActionButton { get; } = new UIButton();

		/// <summary>
		/// The file to review.
		/// </summary>
		public CSVLogFile ReviewFile { get; set; }

		/// <summary>
		/// Called when the review is finished (the action button is tapped); set to null to stop it.
		/// </summary>
		public EventHandler ReviewControllerFinished;

		/// <summary>
		/// Shows the file's name and line count and the action button.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			int lines = File.Exists(this.ReviewFile.Path) ? Math.Max(File.ReadLines(this.ReviewFile.Path).Count() - 1, 0) : 0;
			this.fileLabel.Text = this.ReviewFile.DisplayString + " (" + lines + ")";
			this.InternalActionButton.SetTitle(this.Title, UIControlState.Normal);
			this.InternalActionButton.TouchUpInside += (sender, e) =>
			{
				EventHandler handler = this.ReviewControllerFinished;
				if (handler != null)
					handler(this, EventArgs.Empty);
			};
			this.View.AddSubviews(this.fileLabel, this.InternalActionButton);
		}
	}
}
