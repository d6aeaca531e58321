using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using UIKit;

using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Utilities;
using WelmeBex.Utilities.DashboardManagement.Repository;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The dashboards of the active vehicle as the dashboard screen shows them: each dashboard is one page, kept in
	/// its file in the user's documents and recorded, with the vehicles' links to it, in the dashboard database
	/// there. The manager loads the active vehicle's pages as it is made and whenever the active vehicle changes.
	/// </summary>
	partial class DashboardManager
	{
		#region Private fields

		private static readonly object instanceSync = new object ();
		private static DashboardManager instance;
		private static UIApplicationDelegate instanceApplication;

		private static readonly PropertyInfo readOnlyItems = typeof(ReadOnlyCollection<DashboardPage>).GetProperty ("Items", BindingFlags.NonPublic | BindingFlags.Instance);

		private readonly List<IEditModeListener> editModeListeners = new List<IEditModeListener> ();
		private bool isInEditMode;

		#endregion

		#region Instance

		/// <summary>
		/// The app's dashboard manager (one for each launch of the app), over the user's documents. As it is made it
		/// loads the active vehicle's dashboards, once the main thread has done what it is doing (so the screen that
		/// asked first can subscribe to <see cref="DashboardsChanged"/>).
		/// </summary>
		internal static DashboardManager Instance
		{
			get
			{
				lock (instanceSync)
				{
					UIApplicationDelegate application = UIApplication.SharedApplication.Delegate;
					if (instance == null || instanceApplication != application)
					{
						if (instance != null)
							instance.detach (VehicleManagement.Instance);
						string documents = FileSystemService.UserDocumentsFolderPath;
						DashboardManager manager = new DashboardManager (documents, documents, VehicleManagement.Instance, Global.StatusDisplay);
						instance = manager;
						instanceApplication = application;
						UIApplication.SharedApplication.BeginInvokeOnMainThread (() => manager.LoadDashboardsForActiveVehicle (0));
					}
					return instance;
				}
			}
		}

		/// <summary>
		/// Stops following the vehicles (a manager of an earlier launch).
		/// </summary>
		private void detach (VehicleManagement vehicleManagement)
		{
			VehicleManagement.NewEnhancedDiagnosticLoaded -= VehicleManagement_NewEnhancedDiagnosticLoaded;
			vehicleManagement.ActiveVehicleChanged -= this.VehicleManagement_ActiveVehicleChanged;
			vehicleManagement.VehicleDeleted -= this.VehicleDatabase_VehicleDeleted;
			vehicleManagement.VehicleAdded -= this.VehicleDatabase_VehicleAdded;
		}

		#endregion

		#region Records

		/// <summary>
		/// The folder of the dashboard database.
		/// </summary>
		internal string DatabaseDirectory
		{
			get { return this.dashboardHelper.DatabaseDirectory; }
		}

		/// <summary>
		/// The records of the dashboards.
		/// </summary>
		internal DashboardDatabase DashboardDatabase
		{
			get { return new DashboardDatabase (this.DatabaseDirectory); }
		}

		/// <summary>
		/// The vehicles' links to the dashboards.
		/// </summary>
		internal VehicleDashboardDatabase VehicleDashboardDatabase
		{
			get { return new VehicleDashboardDatabase (this.DatabaseDirectory); }
		}

		/// <summary>
		/// The active vehicle's pages: the list that <see cref="Pages"/> shows.
		/// </summary>
		internal IList<DashboardPage> ActivePages
		{
			get { return (IList<DashboardPage>)readOnlyItems.GetValue (this.pages); }
		}

		/// <summary>
		/// The pages made for other vehicles than the active one (and the active one's copies), while the app runs.
		/// </summary>
		internal List<DashboardPage> AllPages { get; } = new List<DashboardPage> ();

		/// <summary>
		/// The enhanced diagnostics whose definitions the dashboards use.
		/// </summary>
		internal DiagnosticHelper DiagnosticHelper { get; } = new DiagnosticHelper ();

		void ILoadDashboardsForActiveVehicle.LoadDashboardsForActiveVehicle (int activePageIndex)
		{
			this.LoadDashboardsForActiveVehicle (activePageIndex);
		}

		void ICreateDefaultDashboards.CreateDefaultDashboardsForVehicle (Vehicle vehicle)
		{
			this.CreateDefaultDashboardsForVehicle (vehicle);
		}

		void ICreateDefaultDashboards.CreateDefaultDashboardsForVehicles (IList<Vehicle> vehicles)
		{
			this.CreateDefaultDashboardsForVehicles (vehicles);
		}

		/// <summary>
		/// Loads the active vehicle's dashboards, reporting the page of the index as the one to show.
		/// </summary>
		internal void LoadDashboardsForActiveVehicle (int activePageIndex)
		{
			this.loadDashboardsForVehicle (VehicleManagement.Instance.ActiveVehicle, activePageIndex);
		}

		/// <summary>
		/// Loads the dashboards of the files (recorded ones), reporting the page of the index as the one to show.
		/// </summary>
		private void loadDashboards (List<string> filenames, int activePageIndex)
		{
			this.pages = new ReadOnlyCollection<DashboardPage> (new DashboardHelper (this.DatabaseDirectory, VehicleManagement.Instance).BuildPages (filenames).ToList ());
			this.updateDashboardPagesFromFiles (new List<string> (), activePageIndex, null);
		}

		/// <summary>
		/// Deletes the page of the index among the active pages: its links to the vehicle of the key (a VIN or a
		/// link's id; every vehicle's when null) and, when no vehicle is linked to it any more, its record and file.
		/// </summary>
		private void DeleteDashboard (string vehicleKey, string filename, int index)
		{
			DashboardPage page = this.ActivePages[index];
			this.ActivePages.RemoveAt (index);
			page.Deflate ();
			if (page.DashboardId == 0 || this.VehicleDashboardDatabase.DeleteLinks (vehicleKey, page.DashboardId) == 0)
			{
				if (page.DashboardId != 0)
					this.DashboardDatabase.DeleteDashboard (page.DashboardId);
				page.Delete ();
			}
		}

		#endregion

		#region Dashboards of the screen

		/// <summary>
		/// The active vehicle's dashboards (each one page), in the order they are shown.
		/// </summary>
		internal IList<DashboardPage> Dashboards
		{
			get { return this.ActivePages; }
		}

		internal int DashboardCount
		{
			get { return this.ActivePages.Count; }
		}

		/// <summary>
		/// The active vehicle's dashboard of the id; null when it has none.
		/// </summary>
		internal DashboardPage GetDashboardById (int dashboardId)
		{
			return this.ActivePages.FirstOrDefault (page => page.DashboardId == dashboardId);
		}

		/// <summary>
		/// The active vehicle's page of the id; null when it has none.
		/// </summary>
		internal DashboardPage GetDashboardPageById (int pageId)
		{
			return this.ActivePages.FirstOrDefault (page => page.UniquePageId == pageId);
		}

		/// <summary>
		/// Adds an empty dashboard for the active vehicle and hands its id on.
		/// </summary>
		internal void AddEmptyDashboard (Action<int> dashboardAdded)
		{
			dashboardAdded (this.addEmptyPage ("Dashboard " + (this.ActivePages.Count + 1)).DashboardId);
		}

		/// <summary>
		/// Adds an empty page, named as the dashboard of the id, for the active vehicle and hands its id on.
		/// </summary>
		internal void AddEmptyDashboardPageToDashboardWithId (int dashboardId, Action<int> pageAdded)
		{
			DashboardPage dashboard = this.GetDashboardById (dashboardId);
			pageAdded (this.addEmptyPage (dashboard != null ? dashboard.Name : "Dashboard " + (this.ActivePages.Count + 1)).UniquePageId);
		}

		/// <summary>
		/// Deletes a page of the active vehicle and reports the dashboards changed.
		/// </summary>
		internal void DeleteDashboardPage (DashboardPage page)
		{
			this.DeleteDashboardForVehicle (page.Filename, VehicleManagement.Instance.ActiveVehicle);
			this.reportDashboardsChanged ();
		}

		/// <summary>
		/// Deletes every page of the active vehicle.
		/// </summary>
		internal void DeleteAllDashboards ()
		{
			foreach (DashboardPage page in this.ActivePages.ToList ())
				this.DeleteDashboardForVehicle (page.Filename, VehicleManagement.Instance.ActiveVehicle);
			this.reportDashboardsChanged ();
		}

		/// <summary>
		/// Adds a copy of a dashboard (such as a default one) for the active vehicle, saves it, hands its id on and
		/// reports the dashboards changed.
		/// </summary>
		internal void AddDashboardWithDashboardObject (DashboardPage dashboard, Action<int> dashboardAdded)
		{
			this.CopyDashboardForVehicle (VehicleManagement.Instance.ActiveVehicle, dashboard);
			DashboardPage copy = this.ActivePages.Last ();
			copy.Save ();
			dashboardAdded (copy.DashboardId);
			this.reportDashboardsChanged ();
		}

		/// <summary>
		/// Gives the dashboard of the id another name, in its record too.
		/// </summary>
		internal void RenameDashboardWithId (int dashboardId, string name)
		{
			DashboardPage dashboard = this.GetDashboardById (dashboardId);
			if (dashboard == null)
				return;
			dashboard.Name = name;
			this.DashboardDatabase.RenameDashboard (dashboardId, name);
		}

		/// <summary>
		/// Saves the active vehicle's pages (those loaded).
		/// </summary>
		internal void SaveDashboardChanges ()
		{
			foreach (DashboardPage page in this.ActivePages)
				page.SaveAsync ();
		}

		/// <summary>
		/// Gives a page's gauge (of the page shown) the configuration chosen in the gauge editors: a gauge of another
		/// kind takes its place (last on the page) when the configuration is of another kind; the gauge's loggable item is the configuration's (if it has one)
		/// with the configuration's range (if it has one). The page is saved, and the dashboards are reported
		/// changed.
		/// </summary>
		internal void ChangeDashboardItemGauge (DashboardItem dashboardItem, GaugeConfiguration gaugeConfiguration, DashboardPage dashboardPage)
		{
			LoggableItem loggableItem = gaugeConfiguration.LoggableItem ?? dashboardItem.LoggableItem;
			if (gaugeConfiguration.MaximumValue > gaugeConfiguration.MinimumValue)
			{
				loggableItem.MinValid = gaugeConfiguration.MinimumValue;
				loggableItem.MaxValid = gaugeConfiguration.MaximumValue;
			}
			else if (loggableItem != dashboardItem.LoggableItem)
			{
				loggableItem.SetDefaultMinMaxValues ();
			}

			DashboardItem changedItem = dashboardItem;
			DashboardItemType itemType = gaugeConfiguration is RadialGaugeConfiguration ? DashboardItemType.RadialGauge : gaugeConfiguration is DigitalGaugeConfiguration ? DashboardItemType.DigitalGauge : DashboardItemType.ArcGauge;
			if (itemType != dashboardItem.DashboardItemType)
			{
				changedItem = DashboardItem.Create (itemType, loggableItem, dashboardItem.Location, dashboardPage);
				changedItem.Inflate (PlatformContext.SharedContext);
				dashboardPage.ReplaceDashboardItem (PlatformContext.SharedContext, dashboardItem, changedItem);
				lock (dashboardPage.DashboardItemsSyncLock)
				{
					dashboardPage.DashboardItems.Remove (dashboardItem);
				}
				dashboardItem.View.RemoveFromSuperview ();
				dashboardItem.Deflate ();
			}
			changedItem.LoggableItem = loggableItem;
			changedItem.SetDefaultsFromLoggableItem ();
			dashboardPage.Save ();
			this.reportDashboardsChanged ();
		}

		/// <summary>
		/// Raises <see cref="DashboardsChanged"/> for the pages as they are.
		/// </summary>
		private void reportDashboardsChanged ()
		{
			this.OnDashboardsChanged (new DashboardsChangedEventArgs (0, null) { Dashboards = this.Pages });
		}

		/// <summary>
		/// Makes an empty page of the name for the active vehicle: recorded, linked to the vehicle and saved.
		/// </summary>
		private DashboardPage addEmptyPage (string name)
		{
			Vehicle vehicle = VehicleManagement.Instance.ActiveVehicle;
			DashboardPage page = new DashboardPage (vehicle.VIN + "_" + Guid.NewGuid ().ToString ("N") + ".vdk") { Name = name };
			page.DashboardId = int.Parse (this.DashboardDatabase.InsertDashboard (page.Name, page.Filename).UniqueIdentifier);
			this.ActivePages.Add (page);
			VehicleDashboardManager.PageLoadedHandler (this, new LoadEventArgs { Vehicle = vehicle, Result = vehicle, Scope = TransactionScope.Dashboards });
			page.Save ();
			return page;
		}

		#endregion

		#region Edit mode

		/// <summary>
		/// Whether the dashboards are in edit mode; setting it tells the listeners.
		/// </summary>
		internal bool IsInEditMode
		{
			get { return this.isInEditMode; }
			set
			{
				this.isInEditMode = value;
				foreach (IEditModeListener listener in this.editModeListeners.ToList ())
					listener.EditModeChanged (value);
			}
		}

		internal void AddEditModeListener (IEditModeListener listener)
		{
			if (listener != null && !this.editModeListeners.Contains (listener))
				this.editModeListeners.Add (listener);
		}

		internal void RemoveEditModeListener (IEditModeListener listener)
		{
			this.editModeListeners.Remove (listener);
		}

		#endregion
	}
}
