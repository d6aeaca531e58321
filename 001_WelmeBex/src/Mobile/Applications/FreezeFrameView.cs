/*
 * Shows a vehicle freeze frame in a table, either one handed in from a report or one read live
 * from the scan tool. The scan tool connects when the view appears and disconnects when it
 * disappears. ReadData, the refresh button and the conversion button all pass their frame to
 * displayFreezeFrame. That method sorts the responses, builds a fresh table source and moves the
 * table update onto the main thread; a null frame clears the table. A repeating timer started in
 * ReadData redisplays data periodically.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using WelmeBex.OBD2;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public partial class FreezeFrameView : ScanToolConnectionUIViewController
	{
		private UIBarButtonItem refreshButton;

		/// <summary>
		/// When set, this frame is shown as is and no live read happens.
		/// </summary>
		private readonly FreezeFrame freezeFrameFromReport;

		public FreezeFrameView (FreezeFrame freezeFrame = null) {
			freezeFrameFromReport = freezeFrame;
		}

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// The conversion button runs the same handler as refresh, so tapping it reads a new
			// frame.
			var conversionImage = new UIBarButtonItem(ImageLoader.LoadUiImage("unitConversionImage.png"), UIBarButtonItemStyle.Plain, new EventHandler(HandleRefreshButtonClicked));
			refreshButton = this.SetButton (UIBarButtonSystemItem.Refresh, HandleRefreshButtonClicked);

			NavigationItem.RightBarButtonItems = new[]{ conversionImage, refreshButton }; ;

			this.AddExplanationItem ("pulseOnConversionImageText", conversionImage);
		}

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            AttemptConnection();
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);

            DisconnectScanTool();
        }

		protected override void ReadData()
        {
			if (freezeFrameFromReport != null) {
				// A report's frame cannot be read again, so refresh is turned off.
				refreshButton.Enabled = false;
				displayFreezeFrame (freezeFrameFromReport);
			} else {
				var progressBar = this.CreateProgressBar ();
				int errorCode = 0;
				var errorOccurred = false;
				
				FreezeFrame freezeFrame = null;
				var controller = this;
				// The scan tool read blocks, so it runs off the main thread. displayFreezeFrame
				// then moves the UI work back itself.
				InvokeInBackground (delegate {
					freezeFrame = controller.ScanTool.ReadFreezeFrame (out errorCode);
					errorOccurred = freezeFrame == null;
					controller.displayFreezeFrame (freezeFrame);
					
					InvokeOnMainThread (delegate {
						progressBar.HideProgressBar ();
					});
				});
			}
			
			// A placeholder source gives the table something to show until a frame arrives.
			if (DataSource == null) {
				DataSource = new NoDataTableSource ();
			}
			redrawTimer = NSTimer.CreateRepeatingScheduledTimer (redrawFrequency, delegate {
				RedisplayData ();
			});
            // The bottom inset equals the tab bar's height so the last rows are not hidden behind
            // it. It is zero when there is no tab bar controller.
            TableView.ContentInset = new UIEdgeInsets(0, 0, tabBarController == null ? 0 : tabBarController.TabBar.Frame.Height, 0);
        }

		private void displayFreezeFrame(FreezeFrame freezeFrame)
        {
			if (freezeFrame != null) {
				freezeFrame.PopulateTable(false);
				freezeFrame.Responses.Sort(ConcretePIDRetrievalEventComparer.DESCRIPTION_INSTANCE);
				
				// Each read builds the source again, so a refresh shows the frame just read.
				// The section count is read here, off the main thread, so the closure below
				// does not touch the snapshot again.
				var sectionCount = freezeFrame.GetTableSectionCount();
				DataSource = new FreezeFrameTableSource(freezeFrame);
				InvokeOnMainThread(() => {
					TableView.Source = DataSource;
					// With a single section the whole table is reloaded; otherwise only section 1
					// is reloaded, with a fade.
					if (sectionCount == 1) {
						TableView.ReloadData();
					} else {
						TableView.ReloadSections(NSIndexSet.FromIndex(1), UITableViewRowAnimation.Fade);
					}
					if (tabBarController != null) {
						tabBarController.TabBar.Hidden = false;
					}
				});
			}
			else {
				// A failed read (null frame) empties the table rather than leaving stale rows.
				InvokeOnMainThread ( () => {
					TableView.Source = null;
					TableView.ReloadData();
					DataSource = null;
				});
			}
		}

		/// <summary>
		/// Runs the same background read as ReadData, whether or not the view was opened from a
		/// report.
		/// </summary>
		private void HandleRefreshButtonClicked(object sender, EventArgs e)
        {
            var progressBar = this.CreateProgressBar();
			FreezeFrame freezeFrame = null;
			var errorOccurred = false;
            var controller = this;
            InvokeInBackground(() =>
            {
                int errorCode;
                freezeFrame = controller.ScanTool.ReadFreezeFrame(out errorCode);
                errorOccurred = (freezeFrame == null);
                controller.displayFreezeFrame(freezeFrame);
                InvokeOnMainThread(progressBar.HideProgressBar);
            });
        }

		private partial class FreezeFrameTableSource : UITableViewSourceStyled
		{
			/// <summary>
			/// Keeps the frame and its already sorted response list for the table rows.
			/// </summary>
			private readonly FreezeFrame freezeFrame;
			private readonly List<GenericPIDResponse> responses;

			public FreezeFrameTableSource(FreezeFrame freezeFrame)
			{
				this.freezeFrame = freezeFrame;
				responses = freezeFrame.Responses;
			}
		}
	}
}
