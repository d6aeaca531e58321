/*
 * Shows the I/M readiness monitors in a table, reread every time the screen appears. ReadData
 * hands DoOperation the status given to the constructor and two callbacks. One callback reads the
 * status from the scan tool; the other displays a status passed to it. displayMonitorStatus
 * installs a new table source, which judges readiness against the app's readiness standard, and
 * the table's empty-state text reports sufficient or insufficient tests from that result. A menu
 * button lists the readiness standards in an alert.
 */
using System;

using CoreAnimation;
using CoreGraphics;

using Foundation;

using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.Resources;

using UIKit;
using System.Collections.Generic;

using WelmeBex.Utilities.Diagnostics;
using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	public class MonitorTests : ScanToolConnectionUIViewController
	{
		private class MonitorTestsTableSource : UITableViewSourceStyled
		{
			private MonitorStatusInfo monitorStatus;
			private ReadinessStandard readinessStandard;
			public readonly bool isReady;
			public readonly List<string> notReadyReason;
			private UIFont cellFont = UIFont.FromName("HelveticaNeue-Thin", 17);

			/// <summary>
			/// A null status leaves isReady false and notReadyReason null, and the table then has
			/// no rows. Otherwise IsReady decides readiness against the given standard and can fill
			/// notReadyReason through the ref argument.
			/// </summary>
			public MonitorTestsTableSource(MonitorStatusInfo monitorStatus, ReadinessStandard readinessStandard)
			{
				this.monitorStatus = monitorStatus;
				this.readinessStandard = readinessStandard;

				if(monitorStatus == null)
				{
					return;
				}

				this.isReady = monitorStatus.IsReady(readinessStandard, ref notReadyReason);
			}

			/// <summary>
			/// One row per monitor; none without a status.
			/// </summary>
			public override nint RowsInSection(UITableView tableview, nint section)
			{
				return monitorStatus == null ? 0 : monitorStatus.TestStatuses.Count;
			}

			/// <summary>
			/// The monitor's name, and whether it is available and complete.
			/// </summary>
			public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
			{
				MonitorTestRow row = new MonitorTestRow();
				row.SetTestStatus(monitorStatus.TestStatuses[(int)indexPath.Row]);
				return row;
			}
		}

		private UIBarButtonItem menuButton;
		private MonitorStatusInfo monitorStatusFromReport;

		/// <summary>
		/// The optional status is kept and passed to DoOperation on every ReadData.
		/// </summary>
		public MonitorTests(MonitorStatusInfo monitorStatus = null) : base(Localizer.S("I/M Readiness Status"))
		{
			this.monitorStatusFromReport = monitorStatus;
		}

		#region Misc Overridden Methods

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// The background image covers the view below the top layout guide and is sent behind
			// the table.
			UIImageView viewTableView = new UIImageView(new CGRect(0, TopLayoutGuide.Length, View.Bounds.Width, View.Bounds.Height - TopLayoutGuide.Length));
			viewTableView.Image = ImageLoader.LoadUiImage("SettingsBackground");

			View.AddSubview(viewTableView);
			View.SendSubviewToBack(viewTableView);

			menuButton = new UIBarButtonItem(ImageLoader.LoadUiImage("Menu"), UIBarButtonItemStyle.Plain, HandleMenuButtonClicked);
			NavigationItem.RightBarButtonItem = menuButton;
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);

			ReadData();
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
		}

		#endregion

		/// <summary>
		/// The first callback reads from the scan tool and displays on the main thread. A null
		/// result counts as an error, which skips the display but still disposes the progress bar.
		/// The second callback displays what it is given directly; a null value gives an empty
		/// table.
		/// </summary>
		protected override void ReadData()
		{
			ProgressHandle progressBar = new ProgressHandle(this, Localizer.S("Reading..."));
			bool errorOccurred = false;
			MonitorStatusInfo monitorStatus = null;

			GenericOperationStruct.Instance.DoOperation(Localizer.S("Read I/M Readiness"), monitorStatusFromReport,

			delegate
			{
				monitorStatus = ScanToolOperations.Instance.getMonitorStatus();
				errorOccurred = (monitorStatus == null);

				InvokeOnMainThread
				(
					delegate
					{
						if (!errorOccurred)
						{
							displayMonitorStatus(monitorStatus);
						}
						progressBar.Dispose();
					}
				);
			},

			delegate(MonitorStatusInfo values)
			{
				monitorStatus = values;
				errorOccurred = (monitorStatus == null);
				displayMonitorStatus(monitorStatus);
				progressBar.Dispose();
			});
		}

		/// <summary>
		/// Its readiness result picks the empty-state text, so a null status reports insufficient
		/// tests. Any pull-to-refresh spinner is stopped before the table reloads.
		/// </summary>
		private void displayMonitorStatus(MonitorStatusInfo monitorStatus)
		{
			TableView.ContentInset = new UIEdgeInsets(TopLayoutGuide.Length, 0, BottomLayoutGuide.Length, 0);

			MonitorTestsTableSource source = new MonitorTestsTableSource(monitorStatus, ApplicationData.Instance.ReadinessStandard);
			TableView.Source = source;

			if (source.isReady)
			{
				Layout.EmptyTableView(TableView, Localizer.S("Sufficient Monitor Tests Complete"));
			}
			else
			{
				Layout.EmptyTableView(TableView, Localizer.S("Insufficient Monitor Tests Complete"));
			}

			RefreshControl.EndRefreshing();

			TableView.ReloadData();
			TableView.SetNeedsDisplay();
		}

		/// <summary>
		/// One action per readiness standard display string, followed by View All Tests and a
		/// Cancel action.
		/// </summary>
		private void showSelectReadinessStandardDialog()
		{
			UIAlertController alertController = UIAlertController.Create(Localizer.S("Select Readiness Standard"), null, UIAlertControllerStyle.Alert);

			foreach (string readinessStandardStr in ReadinessStandardStrings.DisplayStrings)
			{
				UIAlertAction readinessStandardAction = UIAlertAction.Create(readinessStandardStr, UIAlertActionStyle.Default, null);
				alertController.AddAction(readinessStandardAction);
			}

			UIAlertAction allAction = UIAlertAction.Create(Localizer.S("View All Tests"), UIAlertActionStyle.Default, null);
			alertController.AddAction(allAction);

			UIAlertAction cancelAction = UIAlertAction.Create(Localizer.S("Cancel"), UIAlertActionStyle.Cancel, null);
			alertController.AddAction(cancelAction);

			this.PresentViewController(alertController, true, null);
		}

		private void HandleMenuButtonClicked(object sender, EventArgs e)
		{
			showSelectReadinessStandardDialog();
		}
	}
}
