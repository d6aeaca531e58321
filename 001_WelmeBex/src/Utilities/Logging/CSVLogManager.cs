using System.IO;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// The CSV logs of the vehicles, in Logs/NAME under the app's data folder, and the plot file
	/// being written.
	/// </summary>
	public sealed class CSVLogManager
	{
		private static readonly CSVLogManager shared = new CSVLogManager();

		/// <summary>
		/// The one CSV log manager of the app.
		/// </summary>
		public static CSVLogManager Shared
		{
			get { return shared; }
		}

		/// <summary>
		/// The logs of the connected vehicle; null while no vehicle is known.
		/// </summary>
		public static CSVLogVehicle Vehicle
		{
			get
			{
				VehicleManagement.Vehicle vehicle = VehicleManagement.Vehicle.LoadLastActiveVehicleFromDB();
				return vehicle == null || string.IsNullOrEmpty(vehicle.Name) ? null : new CSVLogVehicle(Path.Combine(ApplicationPaths.ApplicationDataPath, "Logs", vehicle.Name));
			}
		}

		/// <summary>
		/// The plot file being written, if any.
		/// </summary>
		internal StreamWriter PlotFile { get; set; }

		/// <summary>
		/// Closes the plot file being written, so that everything written is in the file.
		/// </summary>
		public void ClosePlotFile()
		{
			if (this.PlotFile != null)
			{
				this.PlotFile.Dispose();
				this.PlotFile = null;
			}
		}
	}

	/// <summary>
	/// The CSV logs of one vehicle: the .csv files of its folder.
	/// </summary>
	public class CSVLogVehicle
	{
		private readonly string folder;

		internal CSVLogVehicle(string folder)
		{
			this.folder = folder;
		}

		/// <summary>
		/// The paths of the logs.
		/// </summary>
		public string[] LogFilePaths
		{
			get { return Directory.Exists(this.folder) ? Directory.GetFiles(this.folder, "*.csv") : new string[0]; }
		}

		/// <summary>
		/// How many logs there are.
		/// </summary>
		public long LogCount
		{
			get { return this.LogFilePaths.Length; }
		}
	}
}
