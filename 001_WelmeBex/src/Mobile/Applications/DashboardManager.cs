using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;

using Foundation;
using UIKit;

using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities.DashboardManagement.Repository;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	partial class DashboardManager: ICreateDefaultDashboards, ILoadDashboardsForActiveVehicle
	{	
		#region Instance Vars
		string dashboardDirectory;

		StatusDisplay statusDisplay;

		DashboardHelper dashboardHelper;

		ReadOnlyCollection<DashboardPage> pages;
		#endregion

		#region Instance props
		internal ReadOnlyCollection<DashboardPage> Pages {
			get { return this.pages; }
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="DashboardManager"/> class.
		/// </summary>
		/// <param name="applicationDataDirectory">Application data directory.</param>
		/// <param name="databaseDirectory">Database directory.</param>
		/// <param name="vehicleManagement">Vehicle management.</param>
		/// <param name="statusDisplay">Status display.</param>
		internal DashboardManager (
			string applicationDataDirectory, 
			string databaseDirectory, 
			VehicleManagement vehicleManagement, 
			StatusDisplay statusDisplay)
		{
			this.dashboardDirectory = applicationDataDirectory;

			this.statusDisplay = statusDisplay;

			this.pages = new ReadOnlyCollection<DashboardPage>(new List<DashboardPage>());

			this.dashboardHelper = new DashboardHelper (databaseDirectory, vehicleManagement);

			VehicleManagement.NewEnhancedDiagnosticLoaded += VehicleManagement_NewEnhancedDiagnosticLoaded;

			vehicleManagement.ActiveVehicleChanged += this.VehicleManagement_ActiveVehicleChanged;

			vehicleManagement.VehicleDeleted += this.VehicleDatabase_VehicleDeleted;

			vehicleManagement.VehicleAdded += this.VehicleDatabase_VehicleAdded;
		}
		#endregion

		internal void DeflateAllPages()
		{
			foreach (var page in this.Pages) {
				page.Deflate ();
			}
		}

		#region Helpers
		/// <summary>
		/// Loads the dashboards for a vehicle.
		/// </summary>
		/// <param name="vehicle">Vehicle.</param>
		/// <param name="activePageIndex">Active page index.</param>
		/// <param name="afterDashboardsChangedEventAction">Action run after the dashboards changed.</param>
		void loadDashboardsForVehicle(
			Vehicle vehicle, 
			int? activePageIndex,
			Action afterDashboardsChangedEventAction = null)
		{
			//close any hud - there can be two from determining VIN and other DTCs
			this.statusDisplay.HideHud ();

			IEnumerable<string> dashboardIds = new String[] { };

			// This helper is built fresh for each load and is separate from the dashboardHelper
			// field, which the legacy-file import further down uses.
			DashboardHelper dashboardHelper = new DashboardHelper (this.DatabaseDirectory, VehicleManagement.Instance);

			// Clearing runs before the VIN check, so a vehicle with no VehicleDashboardManager
			// still starts from an empty helper.
			dashboardHelper.ClearDashboards();

			//get vehicle dashboard links if VIN is known
			if (vehicle?.Get<VehicleDashboardManager> () != null) {
				// Only runs when the vehicle has a VehicleDashboardManager; otherwise dashboardIds
				// stays empty and Pages keeps whatever it held before this call.
				dashboardIds = this.VehicleDashboardDatabase.GetDashboardIdsForVehicle (vehicle?.VIN);

				IList <string> removeFilenames = new List<string> ();

				//load dashboards for links -- search dashboards for these links
				foreach (string dashId in dashboardIds) {
					// This throws if any linked id has no dashboard record, because the result of
					// GetDashboard is used without a null check.
					removeFilenames.Add(this.DashboardDatabase.GetDashboard (dashId).Filename);
				}

				// Pages is replaced here only on the VIN path; the filenames collected from the
				// vehicle's links are what BuildPages receives.
				this.pages = new ReadOnlyCollection<DashboardPage>(dashboardHelper.BuildPages(removeFilenames));
			}

			//load any files from the legacy Dashboard files that dont already exist in the pages
			var dashboardFilenames = new List<string>();

			foreach (var file in Directory.GetFiles(this.dashboardDirectory, FileUtilities.DashboardFileMatchPattern))
			{
				var fileName = Path.GetFileName(file);

				// Filenames are compared case-insensitively, so "A.vdk" and "a.vdk" count as the
				// same file and only the active-page copy is kept.
				if (
					!String.IsNullOrWhiteSpace (file) &&
					(
						this.ActivePages == null || 
						!this.ActivePages.Any (p => p != null && !String.IsNullOrWhiteSpace(p.Filename) && p.Filename.ToLower().Equals(fileName.ToLower()))
					)
				)
				{
					dashboardFilenames.Add(file);
				}
			}

			// A null activePageIndex is reported as page 0.
			this.updateDashboardPagesFromFiles (
				dashboardFilenames,
				activePageIndex.GetValueOrDefault(),
				afterDashboardsChangedEventAction);

			//If this is a resave, we may legitimately have 0 active vehicle pages
			if (Pages.Count == 0 && !Global.IsActiveVehicleBeingResaved) {
				//If we still don't have any pages at this point, add a default Dashboard
				var dashboardInformation = new DashboardInformation ();
				// AddNewDashboardPage reads ActiveVehicle.VIN, so this throws if no vehicle is
				// active.
				AddNewDashboardPage (VehicleManagement.Instance.ActiveVehicle, out dashboardInformation);
				this.OnDashboardsChanged(new DashboardsChangedEventArgs(0, null) { Dashboards = this.Pages });
			}
		}

		#pragma warning disable 0618

		/// <summary>
		/// Updates the dashboard pages from filename list.
		/// </summary>
		/// <param name="dashboardFilenames">Dashboard filenames.</param>
		/// <param name="activeDashboardPageIndex">Active dashboard page index.</param>
		/// <param name="afterDashboardsChangedEventAction">Action run after the dashboards changed.</param>
		private void updateDashboardPagesFromFiles(IList<string> dashboardFilenames, int activeDashboardPageIndex, Action afterDashboardsChangedEventAction)
		{
			//load dashboards from legacy dashboard files (v3 -- before this conversion to database).

			LogHandler.Instance.Log (LogLevels.INFORMATION, "Loading {0} legacy dashboards", dashboardFilenames.Count);

			IEnumerable<DashboardPage> pagesFromLegacyDashFiles = this.dashboardHelper.LoadDashboardsFromLegacyDashboardFiles ();

			// The index is passed through unchanged, so it can point past the end once missing
			// files are filtered out below.
			int lastVisibleIndex = activeDashboardPageIndex;

			// Union drops duplicates by the page type's equality, and existing pages keep their
			// order ahead of the legacy ones.
			this.pages = new ReadOnlyCollection<DashboardPage>(this.Pages.Union(pagesFromLegacyDashFiles).ToList ());

			// New fixed dashboards don't necessarily have an associated file, so we want to keep them.
			string[] pagesThatMustAlwaysRemainToImport = { "default_metric_imperial_dashboard", "factory_obd2_dashboard"};

			//remove dashboards the app knows doesn't exist (ones deleted)
			this.pages = new ReadOnlyCollection<DashboardPage>
				(this.Pages.
					Where(
				p => File.Exists(Path.Combine(this.dashboardDirectory,p.Filename)) || pagesThatMustAlwaysRemainToImport.Contains (p.Filename)
				)
					.ToList ());

			LogHandler.Instance.Log (LogLevels.INFORMATION, "Done loading {0} legacy dashboards", dashboardFilenames.Count);

			// Raised after both the union and the filter, so handlers only ever see the pruned
			// list.
			this.OnDashboardsChanged(new DashboardsChangedEventArgs(lastVisibleIndex, afterDashboardsChangedEventAction) { Dashboards = this.Pages });
		}
		#endregion

		#region Dashboard activities
		/// <summary>
		/// Updates the dashboard list from a set of VehicleDashboards taken from the DB
		/// </summary>
		/// <param name="vehicleDashboards"></param>
		internal void UpdateAll(IList<VehicleDashboard> vehicleDashboards)
		{
			// An empty or null list returns early, leaving the current pages and raising no event.
			if (vehicleDashboards == null || vehicleDashboards.Count == 0)
			{
				return;
			}

			var activeDashboardVehicle = VehicleManagement.Instance.ActiveVehicle;

			string vin = null;

			if (activeDashboardVehicle != null)
			{
				vin = activeDashboardVehicle.VIN;
			}

			// Links are matched on VIN equality; with no active vehicle vin is null, so only links
			// with a null VIN are picked.
			var dashIds = vehicleDashboards.Where (vd => vd.VIN == vin).Select (vd2 => vd2.DashboardUniqueIdentifier);

			var dashboards = new List<DashboardInformation>
				(this.DashboardDatabase.GetDashboards(dashIds));

			this.loadDashboards((
				from d in dashboards
				select d.Filename
			).ToList(), 0);
		}

		#pragma warning restore 0618


		/// <summary>
		/// Deletes the dashboard.
		/// </summary>
		/// <param name="filename">Dashboard filename.</param>
		/// <param name="vehicle">Vehicle.</param>
		internal void DeleteDashboardForVehicle(
			string filename, 
			Vehicle vehicle)
		{
			//No index, Check name of each of our pages to find the index
			for (int i = 0; i < this.ActivePages.Count; i++) 
			{
				var page = this.ActivePages[i];
				var name = page.Filename;
				var index = i;

				//If the name matches up, delete this page.
				if (name == filename) {
					// Only the first page whose filename matches is deleted.
					this.DeleteDashboard (vehicle.VIN, filename, index);
					break;
				}
			}
		}

		/// <summary>
		/// Deletes the dashboard.
		/// </summary>
		/// <param name="filename">Dashboard filename.</param>
		internal void DeleteDashboardForAllVehicles(
			string filename)
		{
			//No index, Check name of each of our pages to find the index
			for (int i = 0; i < this.Pages.Count; i++) {
				var page = this.Pages[i];
				var name = page.Filename;
				var index = i;

				//If the name matches up, delete this page.
				if (name == filename) {
					this.DeleteDashboard (null, filename, index);
					break;
				}
			}
		}

		/// <summary>
		/// Deletes the dashboard.
		/// </summary>
		/// <param name="vehicleDashboardId">Vehicle dashboard identifier.</param>
		/// <param name="dashboardId">Dashboard identifier.</param>
		internal void DeleteDashboard(
			string vehicleDashboardId,
			string dashboardId)
		{
			//No index, Check id of each of our pages to find the index
			for (int i = 0; i < this.ActivePages.Count; i++) 
			{
				int dashboardid;

				// Because this check sits inside the loop, an unparsable id makes the method do
				// nothing, and so does an empty ActivePages list.
				if (String.IsNullOrWhiteSpace (dashboardId) || !int.TryParse(dashboardId, out dashboardid))
				{
					return;
				}

				var page = this.ActivePages[i];

				// The dashboard record is looked up for every page before the id comparison, not
				// only for the page that matches.
				var name = this.DashboardDatabase.GetDashboard(page.DashboardId).Filename;

				//If the id matches up, delete this page.
				if (page.DashboardId == dashboardid) {
					this.DeleteDashboard (vehicleDashboardId, name, i);
					break;
				}
			}
		}

		/// <summary>
		/// Removes vehicle dashboard links then adds links for new vehicle that should have dashboards.
		/// </summary>
		internal void RemoveExistingVehicleLinksAndLinkAllDashboardsToVehicles()
		{
			var activeVehicle = VehicleManagement.Instance.ActiveVehicle;

			activeVehicle?.Get<VehicleDashboardManager> ()?.DashboardHelper.ClearDashboardsNoFire ();

			//Delete existing vehicle links
			DashboardHelper.DeleteVehicleDashboardLinks();

			//Refresh with active dash
			this.LoadDashboardsForActiveVehicle (0);
		}

		/// <summary>
		/// Deletes the dashboard link.
		/// </summary>
		/// <param name="vehicleDashboardId">Vehicle dashboard identifier.</param>
		internal void DeleteDashboardLink(string vehicleDashboardId)
		{
			this.VehicleDashboardDatabase.DeleteLink (vehicleDashboardId);
		}

		/// <summary>
		/// Creates the default dashboards for vehicles.
		/// </summary>
		/// <param name="vehicles">Vehicles.</param>
		internal void CreateDefaultDashboardsForVehicles(IList<Vehicle> vehicles)
		{
			if (vehicles == null)
				return;

			foreach (Vehicle vehicle in vehicles)
				this.CreateDefaultDashboardsForVehicle (vehicle);
		}

		/// <summary>
		/// Creates the default dashboards for a specific vehicle.
		/// </summary>
		/// <param name="vehicle">Vehicle.</param>
		internal void CreateDefaultDashboardsForVehicle(Vehicle vehicle)
		{
			if (vehicle == null)
				return;

			var allDashboards = this.DashboardDatabase.GetDashboards ();

			var metricDashboard = allDashboards.FirstOrDefault(d=>d.Filename == "default_metric_imperial_dashboard");

			// Both lookups use the same filename, so when it exists the same dashboard is found
			// twice and copied only once.
			var imperialDashboard = allDashboards.FirstOrDefault(d=>d.Filename == "default_metric_imperial_dashboard");

			if (metricDashboard != null)
			{
				this.CopyDashboardForVehicle(vehicle, metricDashboard);
			}

			if (imperialDashboard != null && imperialDashboard != metricDashboard)
			{
				this.CopyDashboardForVehicle(vehicle, imperialDashboard);
			}
		}

		/// <summary>
		/// Copies the dashboard for vehicle.
		/// </summary>
		/// <param name="vehicle">Vehicle.</param>
		/// <param name="dashboardInformation">Dashboard information.</param>
		internal void CopyDashboardForVehicle(
			Vehicle vehicle, 
			DashboardInformation dashboardInformation)
		{	
			this.CopyDashboardForVehicleWithIndex (
				vehicle, dashboardInformation, -1);
		}

		/// <summary>
		/// Copies the dashboard for vehicle with index.
		/// </summary>
		/// <param name="vehicle">Vehicle.</param>
		/// <param name="dashboardInformation">Dashboard information.</param>
		/// <param name="index">Index.</param>
		internal void CopyDashboardForVehicleWithIndex(
			Vehicle vehicle, 
			DashboardInformation dashboardInformation, 
			int index)
		{
			var activeVehicleIsSetting = vehicle == VehicleManagement.Instance.ActiveVehicle;

			var page = dashboardInformation.Page.Clone ();

			// When index is -1 the page is appended and index is set to its position, which then
			// becomes part of the filename.
			if (index >= 0 && activeVehicleIsSetting)
			{ 
				this.ActivePages.Insert (index, page);
			}
			else if (activeVehicleIsSetting)
			{
				this.ActivePages.Add (page);
				index = this.ActivePages.Count - 1;
			} 
			else if (index >= 0)
			{
				this.AllPages.Insert(index, page);
			}
			else
			{
				this.AllPages.Add(page);
				index = this.AllPages.Count - 1;
			}

			if (page != null)
			{
				// The filename is built from vehicle.VIN, the string form of dashboardInformation
				// and the index, e.g. VIN "ABC", index 2 gives "ABC_<info>_2".
				page.Filename = vehicle.VIN + "_" + dashboardInformation + "_" + index;
			}

			this.LinkDashboardWithVehicle (vehicle, page);
		}

		/// <summary>
		/// Links the dashboard with vehicle.
		/// </summary>
		/// <param name="vehicle">Vehicle.</param>
		/// <param name="dashboardInformation">Dashboard information.</param>
		internal void LinkDashboardWithVehicle(
			Vehicle vehicle, 
			DashboardInformation dashboardInformation)
		{
			var newId = this.DashboardDatabase.InsertDashboard (dashboardInformation.Name, dashboardInformation.Filename, false);

			if (newId == null)
				return;

			var page = dashboardInformation as DashboardPage;

			// The new id is parsed as an integer, so a non-numeric UniqueIdentifier throws a
			// FormatException.
			page.DashboardId = int.Parse(newId.UniqueIdentifier);

			var vehicleDashboard = new VehicleDashboard { VIN = vehicle.VIN, DashboardUniqueIdentifier = newId.UniqueIdentifier };

			this.VehicleDashboardDatabase.InsertVehicleDashboard (vehicleDashboard);

			// For the active vehicle the page is added to AllPages here, in addition to the insert
			// already done by the caller.
			if (newId != null && vehicleDashboard.VIN != null && vehicleDashboard.VIN.Equals (VehicleManagement.Instance.ActiveVehicle?.VIN)) {
				this.AllPages.Add (page);
			}
		}

		/// <summary>
		/// The page file name "VIN_N.vdk": N starts at the number of pages and is raised until none of them uses
		/// that name.
		/// </summary>
		private static string unusedPageFilename(IList<DashboardPage> pages, string vin)
		{
			int suffix = pages.Count;
			while (pages.Any (p => p != null && p.Filename == vin + "_" + suffix.ToString() + ".vdk"))
				suffix++;
			return vin + "_" + suffix.ToString() + ".vdk";
		}

		/// <summary>
		/// Adds the new dashboard page.
		/// </summary>
		/// <param name="activeVehicle">Active vehicle.</param>
		/// <param name="dashboardInformation">Dashboard information.</param>
		internal void AddNewDashboardPage(Vehicle activeVehicle, out DashboardInformation dashboardInformation)
		{
			var questionPage = DashboardPage.DashboardPageWithTripInformationAndVDK("UntitledDashboard.vdk");
			// The filename suffix starts at the page count before adding, e.g. 3 pages gives "VIN_3.vdk".
			questionPage.Filename = unusedPageFilename(this.ActivePages, activeVehicle.VIN);

			dashboardInformation = questionPage as DashboardInformation;

			TransactionResult<DashboardData> addedDashboard =
				this.DashboardDatabase.InsertDashboard(dashboardInformation.Name, dashboardInformation.Filename);

			// If the insert returns null, nothing is added, but the out parameter is still set to
			// the new page.
			if (addedDashboard != null)
			{
				questionPage.DashboardId = int.Parse(addedDashboard.UniqueIdentifier);

				this.ActivePages.Add(questionPage);
				questionPage.Save();
				if (VehicleManagement.Instance.ActiveVehicle != null) {
					var loadEventArgs = new LoadEventArgs ();

					loadEventArgs.Vehicle = VehicleManagement.Instance.ActiveVehicle;

					loadEventArgs.Result = activeVehicle;

					loadEventArgs.Scope = TransactionScope.Dashboards;

					//Forward to VDM
					VehicleDashboardManager.PageLoadedHandler ( this, loadEventArgs);
				}
			}
		}

		/// <summary>
		/// Adds the new dashboard page for all vehicles.
		/// </summary>
		/// <param name="activeVehicle">Active vehicle.</param>
		/// <param name="dashboardInformationForActiveVehicle">Dashboard information for active vehicle.</param>
		internal void AddNewDashboardPageForAllVehicles(
			Vehicle activeVehicle, 
			out DashboardInformation dashboardInformationForActiveVehicle)
		{
			var questionPage = DashboardPage.DashboardPageWithTripInformationAndVDK("UntitledDashboard.vdk");
			// Unlike AddNewDashboardPage, the suffix here starts at the AllPages count.
			questionPage.Filename = unusedPageFilename(this.AllPages, activeVehicle.VIN);

			dashboardInformationForActiveVehicle = questionPage as DashboardInformation;

			TransactionResult<DashboardData> addedDashboard =
				this.DashboardDatabase.InsertDashboard(dashboardInformationForActiveVehicle.Name, dashboardInformationForActiveVehicle.Filename);

			if (addedDashboard != null)
			{
				questionPage.DashboardId = int.Parse(addedDashboard.UniqueIdentifier);

				this.AllPages.Add(questionPage);
				if (VehicleManagement.Instance.ActiveVehicle != null) {
					var loadEventArgs = new LoadEventArgs ();

					loadEventArgs.Vehicle = VehicleManagement.Instance.ActiveVehicle;

					loadEventArgs.Result = activeVehicle;

					loadEventArgs.Scope = TransactionScope.Dashboards;

					//Forward to VDM
					VehicleDashboardManager.PageLoadedHandler ( this, loadEventArgs);
				}
			}

		}
		#endregion

		#region Custom events
		/// <summary>
		/// Handles new enhanced diagnostic loaded.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		void VehicleManagement_NewEnhancedDiagnosticLoaded (object sender, System.EventArgs e)
		{
			//update dashboards
			var filesToRebuild = this.DiagnosticHelper.BuildDiagnosticFileContentDefinitionList ();

			//update all dashboards
			foreach (DashboardPage page in this.Pages)
				page.Update (DiagnosticHelper.ContentDefinitionsForDiagnosticFiles);

			//update any active dashboard
			foreach (DashboardPage activePage in this.ActivePages)
				activePage.Update (DiagnosticHelper.ContentDefinitionsForDiagnosticFiles);
		}

		void VehicleManagement_ActiveVehicleChanged (object sender, VehicleEventArgs e)
		{
			this.loadDashboardsForVehicle (e.Vehicle, 0);
		}

		void VehicleDatabase_VehicleDeleted (object sender, VehicleEventArgs e)
		{
			this.dashboardHelper.DeleteDashboardLinksFromVehicle (e.Vehicle);
		}

		void VehicleDatabase_VehicleAdded (object sender, VehicleEventArgs e)
		{
			this.CreateDefaultDashboardsForVehicle (e.Vehicle);
		}
		#endregion

		#region Dashboard events
		internal event EventHandler<DashboardsChangedEventArgs> DashboardsChanged;

		/// <summary>
		/// Raises the dashboards changed event.
		/// </summary>
		/// <param name="e">E.</param>
		protected void OnDashboardsChanged(DashboardsChangedEventArgs e) 
		{
			// Handlers are optional; with none attached the change is not reported.
			if (this.DashboardsChanged != null)
			{
				this.DashboardsChanged (this, e);
			}
		}
		#endregion

	}

	/// <summary>
	/// Both values can be read by handlers of the event.
	/// </summary>
	class DashboardsChangedEventArgs {

		private int activeDashboardPageIndex;
		internal int ActiveDashboardPageIndex {
			get{ return activeDashboardPageIndex; }
			set{ activeDashboardPageIndex = value;}
		}
		private Action completionAction;
		internal Action CompletionAction {
			get{ return completionAction; }
			set{ completionAction = value; }
		}

		/// <summary>
		/// The dashboards (pages) as they are after the change.
		/// </summary>
		internal IList<DashboardPage> Dashboards { get; set; }

		internal DashboardsChangedEventArgs (int activeDashboardPageIndex, Action completionAction)
		{
			this.ActiveDashboardPageIndex = activeDashboardPageIndex;
			this.CompletionAction = completionAction;
		}


	}
}
