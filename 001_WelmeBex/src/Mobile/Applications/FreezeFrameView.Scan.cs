using System;
using Foundation;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The freeze frame screen's use of the scan tool: connecting when it appears, redrawing its table, and
	/// the rows of the frame.
	/// </summary>
	public partial class FreezeFrameView
	{
		#region Private fields

		/// <summary>
		/// Seconds between two redraws of the table.
		/// </summary>
		private const double redrawFrequency = 1;

		private NSTimer redrawTimer;

		#endregion

		#region Private properties

		/// <summary>
		/// The table's rows: a placeholder until a frame is read, then the frame's.
		/// </summary>
		private UITableViewSource DataSource { get; set; }

		/// <summary>
		/// The scan tool the frame is read through.
		/// </summary>
		private ScanTool ScanTool
		{
			get
			{
				return ScanToolFactory.ScanTool;
			}
		}

		/// <summary>
		/// The tab bar controller the screen is in; null when it is in none.
		/// </summary>
		private UITabBarController tabBarController
		{
			get
			{
				return TabBarController;
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Reads the frame when the scan tool is up and running. When it is disconnected, tells the user and
		/// connects to the saved adapter; the frame is read once the connection is up and running.
		/// </summary>
		private void AttemptConnection()
		{
			if (ScanToolConnectionManager.EnsureScanToolConnectionIsActiveWhenReadDataCalled())
			{
				ReadData();
			}
			else if (ScanToolConnectionManager.GetOBD2Connection().RequiresUserInvokedConnection)
			{
				ScanToolOperations.Instance.DoPostOperationPopup(Localizer.S("Freeze Frame"), "The vehicle is not connected. The app connects to the adapter and reads the freeze frame once it is connected.", null, null);
				ScanToolOperations.Instance.ConnectToSavedScanTool();
			}
		}

		/// <summary>
		/// Ends the screen's use of the scan tool: the redraw stops and the requests still being exchanged
		/// for it are canceled.
		/// </summary>
		private void DisconnectScanTool()
		{
			if (redrawTimer != null)
			{
				redrawTimer.Invalidate();
				redrawTimer = null;
			}
			ScanTool.Cancel();
		}

		/// <summary>
		/// Puts the data source in the table (the placeholder, until a frame is read) and draws its rows again.
		/// </summary>
		private void RedisplayData()
		{
			if (TableView.Source != DataSource)
				TableView.Source = DataSource;
			TableView.ReloadData();
		}

		#endregion

		#region FreezeFrameTableSource rows

		private partial class FreezeFrameTableSource
		{
			/// <summary>
			/// The code that stored the frame, then the frame's values.
			/// </summary>
			public override nint NumberOfSections(UITableView tableView)
			{
				return freezeFrame.GetTableSectionCount();
			}

			/// <summary>
			/// The title of each section.
			/// </summary>
			public override string TitleForHeader(UITableView tableView, nint section)
			{
				return section == 0 ? Localizer.S("Trouble Code") : Localizer.S("Freeze Frame Data");
			}

			/// <summary>
			/// One row for the code; one per value.
			/// </summary>
			public override nint RowsInSection(UITableView tableview, nint section)
			{
				return section == 0 ? 1 : responses.Count;
			}

			/// <summary>
			/// The code (or that none is stored); a value with what it gives.
			/// </summary>
			public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
			{
				UITableViewCell cell = new UITableViewCell(UITableViewCellStyle.Value1, "FreezeFrame");
				if (indexPath.Section == 0)
				{
					cell.TextLabel.Text = freezeFrame.TroubleCode ?? Localizer.S("No freeze frame stored");
				}
				else
				{
					GenericPIDResponse response = responses[(int)indexPath.Row];
					cell.TextLabel.Text = response.Description;
					cell.DetailTextLabel.Text = response.Value;
				}
				return cell;
			}
		}

		#endregion
	}
}
