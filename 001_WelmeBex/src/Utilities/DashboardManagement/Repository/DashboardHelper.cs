using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelmeBex.Mobile.Applications;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Utilities.DashboardManagement.Repository
{
	/// <summary>
	/// Builds the dashboard pages from their files and keeps those it built; reads the dashboards of the files
	/// made before the dashboard database (files without a record), and removes vehicles' links.
	/// </summary>
	internal sealed class DashboardHelper
	{
		#region Private fields

		private readonly List<DashboardPage> pages = new List<DashboardPage>();

		#endregion

		#region Initialization

		/// <summary>
		/// A helper over the dashboard database of the folder (which also holds the dashboards' files), for the
		/// vehicles of the vehicle management.
		/// </summary>
		internal DashboardHelper(string databaseDirectory, Mobile.Applications.Components.VehicleManagement vehicleManagement)
		{
			this.DatabaseDirectory = databaseDirectory;
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// The folder of the dashboard database and of the dashboards' files.
		/// </summary>
		internal string DatabaseDirectory { get; }

		/// <summary>
		/// The pages built last.
		/// </summary>
		internal IList<DashboardPage> Pages
		{
			get { return this.pages; }
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Forgets the pages built, taking their views off the screen.
		/// </summary>
		internal void ClearDashboards()
		{
			foreach (DashboardPage page in this.pages)
				page.Deflate();
			this.ClearDashboardsNoFire();
		}

		/// <summary>
		/// Forgets the pages built, leaving their views.
		/// </summary>
		internal void ClearDashboardsNoFire()
		{
			this.pages.Clear();
		}

		/// <summary>
		/// Builds and loads the pages of the recorded dashboards kept in the files, in that order.
		/// </summary>
		internal IList<DashboardPage> BuildPages(IList<string> filenames)
		{
			DashboardDatabase database = new DashboardDatabase(this.DatabaseDirectory);
			foreach (string filename in filenames)
			{
				DashboardData record = database.GetDashboardWithFilename(filename);
				DashboardPage page = new DashboardPage(filename) { DashboardId = record.Id, Name = record.Name };
				page.LoadFromFile();
				this.pages.Add(page);
			}
			return this.pages.ToList();
		}

		/// <summary>
		/// The pages of the dashboard files in the folder that have no record (kept before the dashboard database).
		/// </summary>
		internal IEnumerable<DashboardPage> LoadDashboardsFromLegacyDashboardFiles()
		{
			DashboardDatabase database = new DashboardDatabase(this.DatabaseDirectory);
			List<DashboardPage> legacyPages = new List<DashboardPage>();
			foreach (string file in Directory.GetFiles(this.DatabaseDirectory, FileUtilities.DashboardFileMatchPattern))
			{
				string filename = Path.GetFileName(file);
				if (database.GetDashboardWithFilename(filename) != null)
					continue;
				DashboardPage page = new DashboardPage(filename) { Name = Path.GetFileNameWithoutExtension(filename) };
				page.LoadFromFile();
				legacyPages.Add(page);
			}
			return legacyPages;
		}

		/// <summary>
		/// Removes the vehicle's links to its dashboards.
		/// </summary>
		internal void DeleteDashboardLinksFromVehicle(Vehicle vehicle)
		{
			if (vehicle != null && vehicle.VIN != null)
				new VehicleDashboardDatabase(this.DatabaseDirectory).DeleteLinksOfVehicle(vehicle.VIN);
		}

		/// <summary>
		/// Removes every vehicle's links to the dashboards (of the user's documents).
		/// </summary>
		internal static void DeleteVehicleDashboardLinks()
		{
			new VehicleDashboardDatabase(FileSystemService.UserDocumentsFolderPath).DeleteLinksOfVehicle(null);
		}

		#endregion
	}
}
