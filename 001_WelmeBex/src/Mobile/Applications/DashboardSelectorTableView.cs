/*
 * Screen that lists each vehicle's dashboards as DashboardSelectorRow cells and saves the chosen
 * copied and linked dashboards when the screen goes away. The constructor loads the per-vehicle
 * dashboard lists. The nested DashboardTableSource wraps each dashboard with a starting selection
 * state and numbers each vehicle's pages. When the view is about to disappear, the states held by
 * that source are checked: more than one Copied entry across all vehicles raises an alert and
 * nothing is saved; otherwise copied and linked entries are written per vehicle through
 * WelmeBexUIUtilities. The Done button pops the controller, which leads into that same check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CoreAnimation;
using Foundation;
using WelmeBex.Resources;
using WelmeBex.Utilities;
using WelmeBex.Utilities.DashboardManagement;
using WelmeBex.Utilities.DashboardManagement.Repository;
using WelmeBex.Utilities.VehicleManagement;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "Generated Code")]
	public class DashboardSelectorTableView : UITableViewController
	{
		private Vehicle activeVehicle;
		/// <summary>
		/// Dashboards per vehicle from FilteredDashboardConfiguration(true, false); the table
		/// source converts this shape into lists that carry a selection state.
		/// </summary>
		private Dictionary<Vehicle, IList<DashboardInformation>> allVehicleDashboardDisplayInformation;
		private UIBarButtonItem doneButton;

		public DashboardSelectorTableView(Vehicle activeVehicle) : base("DashboardSelectorTableView", null)
		{
			this.activeVehicle = activeVehicle;
			allVehicleDashboardDisplayInformation = VehicleManager.FilteredDashboardConfiguration(true, false);
		}

		/// <summary>
		/// Equality and the hash both use DashboardId only, so entries with the same id are
		/// treated as the same dashboard in hashed collections.
		/// </summary>
		internal class SameDashboardEqualityComparer : IEqualityComparer<DashboardInformation>
		{
			/// <summary>
			/// Both arguments are dereferenced, so a null on either side throws instead of
			/// comparing.
			/// </summary>
			public bool Equals(DashboardInformation dashboardInformationOne, DashboardInformation dashboardInformationTwo)
			{
				return dashboardInformationOne.DashboardId == dashboardInformationTwo.DashboardId;
			}

			public int GetHashCode(DashboardInformation dashboardInformation)
			{
				return dashboardInformation.DashboardId.GetHashCode();
			}
		}

		#region Lifecycle

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			// Done pops this controller; see HandleDoneButtonClicked.
			doneButton = new UIBarButtonItem("Done", UIBarButtonItemStyle.Plain, HandleDoneButtonClicked);
			NavigationItem.SetRightBarButtonItem(doneButton, true);
			NavigationItem.Title = "Dashboard Selector";

			var nib = UINib.FromName("DashboardSelectorRow", null);
			// Registered under the row's CellReuseIdentifier; a dequeue must use that same
			// identifier to get a DashboardSelectorRow.
			TableView.RegisterNibForCellReuse(nib, DashboardSelectorRow.CellReuseIdentifier);
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);

			//Since we're not properly keeping track of dashboard views when navigating 
			//between top level screens like settings and sensors, we need to do this check every time.
			if (PROVersionManagement.ProVersionEnabled)
				FreeAdSubscriptionHelper.HideAds();
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);

			// The as cast gives null for any other source type, and the next statement
			// dereferences it, so a DashboardTableSource must be installed before the view
			// disappears.
			var dashboardTableSource = TableView.Source as DashboardTableSource;
			//Persist up the settings -Or- warn the user
			if (dashboardTableSource.AllVehicleDashboardsInformation.Values.SelectMany(a => a)
			                                                              .Count(b => b.State == DashboardSelectorSelectionStates.Copied) > 1)
			{
				// The count uses exact equality with Copied across every vehicle. For example, one
				// Copied dashboard on each of two vehicles gives 2, so the alert shows and nothing
				// is saved for any vehicle.
				UIAlertController alert = UIAlertController.Create("Too Many Copied Dashboards", "Only One Vehicle Can Have A \"Copied\" Dashboard", UIAlertControllerStyle.Alert);
				
				var okAction = UIAlertAction.Create("Ok", UIAlertActionStyle.Default, null);
				alert.AddAction(okAction);

				//Present Alert
				PresentViewController(alert, true, null);
			}
			else
			{
				// Runs only when at most one entry across all vehicles has State equal to Copied.
				updateDatabaseForCopiedAndLinkedDashboards(dashboardTableSource);
			}
		}

		#endregion
		#region Helper

		private void updateDatabaseForCopiedAndLinkedDashboards(DashboardTableSource dashboardTableSource)
		{
			// Both helpers run once per vehicle; a vehicle with no linked entries still gets an
			// update call, with an empty sequence.
			foreach (var eachEntry in dashboardTableSource.AllVehicleDashboardsInformation)
			{
				//Copied Dashboard
				updateCopiedDatabaseEntries(eachEntry.Value.Where(a => a.State.HasFlag(DashboardSelectorSelectionStates.Copied)));

				//Linked Dashboard(s)
				updateLinkedDatabaseEntriesForVehicle(eachEntry.Value.Where(a => a.State.HasFlag(DashboardSelectorSelectionStates.Linked)));
			}
		}

		private void updateCopiedDatabaseEntries(IEnumerable<DashboardInformationAndSelectedState> copiedDashboardInformation)
		{
			// Only a vehicle's first copied entry is written; if that entry has no
			// DashboardInformation, nothing is written for the vehicle.
			var firstCopiedDashboardInfo = copiedDashboardInformation.FirstOrDefault();
			if (firstCopiedDashboardInfo != null && firstCopiedDashboardInfo.DashboardInformation != null)
			{
				WelmeBexUIUtilities.Current.UpdateCopiedDatabaseEntries(firstCopiedDashboardInfo.DashboardInformation);
			}
		}

		private void updateLinkedDatabaseEntriesForVehicle(IEnumerable<DashboardInformationAndSelectedState> linkedDashboardInformation)
		{
			WelmeBexUIUtilities.Current.UpdateLinkedDatabaseEntriesForVehicle(linkedDashboardInformation.Select(a => a.DashboardInformation));
		}
		#endregion
		private void HandleDoneButtonClicked(object sender, EventArgs e)
		{
			// The pop effect runs only when the bar item has a custom view; the title-based item
			// built in ViewDidLoad has none unless one is set later.
			if (doneButton.CustomView != null)
			{
				CALayer caLayer = doneButton.CustomView.Layer;
				WelmeBexUIUtilities.AnimateViewLayerWithPopEffect(caLayer, UIColor.Red.CGColor);
			}

			// Popping triggers ViewWillDisappear, which either saves the selections or shows the
			// too-many-copied alert.
			NavigationController.PopViewController(true);
		}

		private class DashboardTableSource : UITableViewSourceStyled
		{
			private Vehicle activeVehicle;
			private readonly UINavigationController navigationController;
			/// <summary>
			/// Per-vehicle lists of dashboards with their selection state; ViewWillDisappear reads
			/// State from these entries to decide what to save.
			/// </summary>
			private Dictionary<Vehicle, List<DashboardInformationAndSelectedState>> allVehicleDashboardsInformation;

			internal Dictionary<Vehicle, List<DashboardInformationAndSelectedState>> AllVehicleDashboardsInformation
			{
				get
				{
					return allVehicleDashboardsInformation;
				}
				set
				{
					// Assigning a non-null dictionary renumbers the pages of every vehicle; null
					// is stored without renumbering.
					allVehicleDashboardsInformation = value;
					if(value != null)
					{
						foreach(var dashboardKeyValue in value)
						{
							// The key's position in Keys and the position used by
							// updateVehicleDashboardPageIndices both come from enumerating the
							// same dictionary, so each index maps back to this entry. With three
							// vehicles, sections 0, 1 and 2 are numbered.
							updateVehicleDashboardPageIndices(value.Keys.ToList().IndexOf(dashboardKeyValue.Key));
						}
					}
				}
			}

			public DashboardTableSource(Vehicle activeVehicle, Dictionary<Vehicle, IList<DashboardInformation>> allVehicleDashboardsInformation, UINavigationController navigationController)
			{
				this.activeVehicle = activeVehicle;
				this.navigationController = navigationController;
				// Builds new lists rather than wrapping the incoming ones. IsLinked wins over
				// Copied, so a dashboard with both set starts as Linked, and one with neither set
				// gets DashboardSelectorRow.DefaultState.
				AllVehicleDashboardsInformation =
				    allVehicleDashboardsInformation.ToDictionary(keyValue => keyValue.Key, keyValue =>
				                                                 keyValue.Value.Select(a =>
				                                                                       new DashboardInformationAndSelectedState(a,
				                                                                                                                a.IsLinked ?
				                                                                                                                DashboardSelectorSelectionStates.Linked :
				                                                                                                                a.Copied ? DashboardSelectorSelectionStates.Copied :
				                                                                                                                DashboardSelectorRow.DefaultState)).ToList());
			}

			public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
			{
				// Row selection is cleared at once; state changes come from the row's buttons
				// instead.
				tableView.DeselectRow(indexPath, true);
			}

			#region Helper

			/// <summary>
			/// Numbering restarts at 0 for each vehicle, and each call returns the number handed to
			/// the next dashboard, so a vehicle's dashboards are numbered in list order.
			/// </summary>
			private void updateVehicleDashboardPageIndices(int section)
			{
				//Now we assign the appropriate page index numbers
				int pageIndexNumber = 0;
				foreach (var dashboardInfo in AllVehicleDashboardsInformation.ToList()[section].Value)
				{
					pageIndexNumber = WelmeBexUIUtilities.Current.AssignDashboardPageIndexNumber(dashboardInfo, pageIndexNumber);
				}
			}

			/// <summary>
			/// The help text has the application display name inserted twice; the navigation
			/// controller and the screen key are passed along with it.
			/// </summary>
			private void showDashboardHelp()
			{
				// If the Help / Information screen has not been shown at the Sensor/Parameter Selector Screen, then
				// if it should be shown, we will show it (-Or- carry on with our lives)
				WelmeBexUIUtilities.Current.ShowInformationScreenIfNeeded(navigationController, "DashboardSelector", 
				                                                        "It would appear that this is the first time you've visited the Dashboard Selector screen. " +
				                                                        $"{WelmeBexUIUtilities.Current.ApplicationDisplayName()} allows you to select or copy the embedded dashboards to your own account. " +
				                                                        "This will allow you to modify the dashboards as you see fit. \n\nIn addition, you will be able to view graphs, " +
				                                                        $"analyze data, etc. The {WelmeBexUIUtilities.Current.ApplicationDisplayName()} Support " +
				                                                        "section can provide additional information.");
			}
			#endregion
		}
	}
}
