using System;
using System.Collections.Generic;
using System.Linq;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Enhanced;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// A vehicle the scan tool connects to, known by its VIN.
	/// </summary>
	public partial class Vehicle
	{
		#region Initialization

		/// <summary>
		/// The vehicle with the given VIN (null: a vehicle that gives none).
		/// </summary>
		public Vehicle(string vin)
		{
			this.VIN = vin;
			// Distance from the vehicle speed (km/h); fuel from the air flow (g/s) at the stoichiometric
			// air-fuel ratio of petrol (14.7) and its density (745 g/l); time while the engine turns.
			this.TripMeter = new TripMeter("Trip Meter", null, "km", 0x0D, speed => speed);
			this.BarrelMeter = new TripMeter("Barrel Meter", null, "l", 0x10, airFlow => airFlow * 3600 / (14.7 * 745));
			this.AvailableLoggableItems = new List<LoggableItem>
			{
				this.TripMeter,
				this.BarrelMeter,
				new TripMeter("Trip Time", "Trip", "min", 0x0C, rpm => rpm > 0 ? 60 : 0)
			};
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The vehicle identification number; null when the vehicle does not give it.
		/// </summary>
		public string VIN { get; }

		/// <summary>
		/// The model year, from the VIN; 0 when the VIN does not tell it.
		/// </summary>
		public int Year
		{
			get { return new VehicleGeneralInfo(this.VIN).ModelYear; }
		}

		/// <summary>
		/// The manufacturer network recorded for the vehicle; null until one is recorded.
		/// </summary>
		public EnhancedNetwork EnhancedNetwork { get; set; }

		/// <summary>
		/// The name the vehicle's trips and logs are kept under: its VIN.
		/// </summary>
		public string Name
		{
			get { return this.VIN; }
		}

		/// <summary>
		/// The distance driven since the last reset.
		/// </summary>
		public TripMeter TripMeter { get; }

		/// <summary>
		/// The fuel used since the last reset.
		/// </summary>
		public TripMeter BarrelMeter { get; }

		/// <summary>
		/// The vehicle's items that can be shown and logged: its trip meters.
		/// </summary>
		public IList<LoggableItem> AvailableLoggableItems { get; }

		/// <summary>
		/// The maker as the VIN records it: its world manufacturer identifier (characters 1 to 3); null without a
		/// whole VIN. The app has no table of makers' names.
		/// </summary>
		public string Make
		{
			get { return this.VIN != null && this.VIN.Length == 17 ? this.VIN.Substring(0, 3) : null; }
		}

		/// <summary>
		/// The model as the VIN records it: its vehicle descriptor section (characters 4 to 8); null without a
		/// whole VIN.
		/// </summary>
		public string BaseModel
		{
			get { return this.VIN != null && this.VIN.Length == 17 ? this.VIN.Substring(3, 5) : null; }
		}

		/// <summary>
		/// The engine as the VIN records it: the engine code of its descriptor section (character 8); null without a
		/// whole VIN.
		/// </summary>
		public string Engine
		{
			get { return this.VIN != null && this.VIN.Length == 17 ? this.VIN.Substring(7, 1) : null; }
		}

		/// <summary>
		/// The vehicle's ECUs that answered the scan tool, in address order; none while it is not the vehicle
		/// connected.
		/// </summary>
		public IEnumerable<VehicleEcu> ECUs
		{
			get { return VehicleEcu.AllOf(this); }
		}

		/// <summary>
		/// The ECU whose replies the scan tool uses: the chosen one, else the first that answered; null while the
		/// vehicle is not connected.
		/// </summary>
		public VehicleEcu PrimaryECU
		{
			get { return VehicleEcu.Of(this, ScanTool.Instance.SelectedEcu); }
		}

		/// <summary>
		/// The vehicle's powertrain control module as found on connecting, before any choice: the ECU with the
		/// lowest address; null while the vehicle is not connected.
		/// </summary>
		public VehicleEcu OriginalPcm
		{
			get
			{
				List<EcuId> ecus = ScanTool.Instance.AnsweringEcus;
				return VehicleEcu.Of(this, ecus.Count > 0 ? ecus[0] : null);
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised (on the polling thread) after each frame of live values; while a handler is subscribed the
		/// live values are polled and counted by the trip meters.
		/// </summary>
		public event EventHandler<PIDFrameCompletedEventArgs> PIDFrameCompleted
		{
			add
			{
				lock (this.sync)
				{
					if (this.frameHandlers++ == 0)
						DorsaRioSharedDataObject.Instance.NewPIDResponseArrived += this.handleNewPIDResponse;
					DorsaRioSharedDataObject.Instance.PIDFrameCompleted += value;
				}
			}
			remove
			{
				lock (this.sync)
				{
					DorsaRioSharedDataObject.Instance.PIDFrameCompleted -= value;
					if (--this.frameHandlers == 0)
						DorsaRioSharedDataObject.Instance.NewPIDResponseArrived -= this.handleNewPIDResponse;
				}
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The vehicle the app works with: the vehicle of the scan tool's connection.
		/// </summary>
		public static Vehicle SelectedVehicle
		{
			get { return VehicleManager.DefaultVehicle; }
		}

		/// <summary>
		/// The scan tool connection that reaches the vehicle.
		/// </summary>
		public WelmeBex.OBD2.Connection.ScanToolOperations CommunicationClient
		{
			get { return WelmeBex.OBD2.Connection.ScanToolOperations.Instance; }
		}

		/// <summary>
		/// Starts connecting (in the background) to the vehicle through the adapter of the saved communication
		/// settings, unless connected or connecting already.
		/// </summary>
		public void AttemptConnection()
		{
			this.CommunicationClient.ConnectToSavedScanTool();
		}

		/// <summary>
		/// Ends the connection to the vehicle (or the attempt in progress).
		/// </summary>
		public void Disconnect()
		{
			this.CommunicationClient.Disconnect();
		}

		/// <summary>
		/// The vehicle last connected to: the vehicle of the scan tool's connection while it is up and running,
		/// else the one the app was connected to last time (<see cref="VehicleManager.LastVehicle"/>).
		/// </summary>
		public static Vehicle LoadLastActiveVehicleFromDB()
		{
			return ScanTool.Instance.ConnectionDetails.ConnectionStatus == ConnectionStatus.UpAndRunning ? VehicleManager.DefaultVehicle : VehicleManager.LastVehicle;
		}

		/// <summary>
		/// Keeps the CAN address of the vehicle's module, ecu, in the preferences under key.
		/// </summary>
		public void SupportedOemsChangedUpdate(string key, EcuId ecu)
		{
			PreferenceStore.Shared.Set(key, string.Empty, ecu.ToString());
		}

		/// <summary>
		/// Counts the trip meters up to now.
		/// </summary>
		public void UpdateTripMeters()
		{
			DateTime now = DateTime.Now;
			foreach (LoggableItem item in this.AvailableLoggableItems)
			{
				TripMeter meter = item as TripMeter;
				if (meter != null)
					meter.Update(now);
			}
		}

		/// <summary>
		/// Starts the distance again from zero.
		/// </summary>
		public void ResetTripMeter()
		{
			this.TripMeter.Reset();
		}

		/// <summary>
		/// Starts the fuel used again from zero.
		/// </summary>
		public void ResetBarrelMeter()
		{
			this.BarrelMeter.Reset();
		}

		/// <summary>
		/// Raised on the main thread on each change of the scan tool's connection.
		/// </summary>
		public static event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged
		{
			add
			{
				lock (csvLogSync)
				{
					if (connectionStateChanged == null)
						AppDelegate.ConnectionStateChanged += handleConnectionStateChanged;
					connectionStateChanged += value;
				}
			}
			remove
			{
				lock (csvLogSync)
				{
					connectionStateChanged -= value;
					if (connectionStateChanged == null)
						AppDelegate.ConnectionStateChanged -= handleConnectionStateChanged;
				}
			}
		}

		/// <summary>
		/// The CSV data log being written; null while none is.
		/// </summary>
		public static WelmeBex.Utilities.Logging.CSVLogFile CurrentCSVLogFile { get; private set; }

		/// <summary>
		/// Starts a CSV data log of the selected vehicle (none without one), in Logs/NAME/yyyy-MM-dd_HH-mm-ss.csv
		/// of the application data folder: while it is open, each frame of live values becomes a row (see
		/// <see cref="WelmeBex.Utilities.Logging.CSVLogFile"/>).
		/// </summary>
		public static void BeginCSVLog()
		{
			Vehicle vehicle = SelectedVehicle;
			if (vehicle == null || string.IsNullOrEmpty(vehicle.Name))
				return;
			lock (csvLogSync)
			{
				if (CurrentCSVLogFile != null)
					return;
				DateTime start = DateTime.Now;
				string folder = System.IO.Path.Combine(ApplicationPaths.ApplicationDataPath, "Logs", vehicle.Name);
				string path = System.IO.Path.Combine(folder, start.ToString("yyyy-MM-dd_HH-mm-ss", System.Globalization.CultureInfo.InvariantCulture) + ".csv");
				System.IO.Directory.CreateDirectory(folder);
				System.IO.File.WriteAllText(path, string.Empty);
				csvLogStart = start;
				csvLogColumns = null;
				csvLogFrame.Clear();
				csvLogColumnPids.Clear();
				CurrentCSVLogFile = WelmeBex.Utilities.Logging.CSVLogFile.FromPath(path);
			}
			DorsaRioSharedDataObject.Instance.NewPIDResponseArrived += handleCSVLogValue;
			DorsaRioSharedDataObject.Instance.PIDFrameCompleted += handleCSVLogFrame;
		}

		/// <summary>
		/// Ends the CSV data log being written, if any, and tells the CSV logging manager that it is finished (with
		/// the mode and PID of each of its columns).
		/// </summary>
		public static void EndCSVLog()
		{
			DorsaRioSharedDataObject.Instance.NewPIDResponseArrived -= handleCSVLogValue;
			DorsaRioSharedDataObject.Instance.PIDFrameCompleted -= handleCSVLogFrame;
			WelmeBex.Utilities.Logging.CSVLogFile finished;
			List<string> codes;
			lock (csvLogSync)
			{
				finished = CurrentCSVLogFile;
				CurrentCSVLogFile = null;
				codes = csvLogColumns == null ? new List<string>() : csvLogColumns.Select(column => csvLogColumnPids[column].PidCode).ToList();
			}
			if (finished != null)
				WelmeBex.Utilities.Logging.CsvLoggingManagerSupplements.LoggingManager.OnCsvLogFileCompleted(new WelmeBex.Utilities.Logging.CSVLogEntry
				{
					ModeString = string.Join("-", codes.Select(code => code.Substring(0, 2)).Distinct()),
					PidString = string.Join("-", codes.Select(code => code.Substring(2)))
				}, finished.CSVFilePath);
		}

		private static readonly object csvLogSync = new object();
		private static readonly Dictionary<string, string> csvLogFrame = new Dictionary<string, string>();
		private static readonly Dictionary<string, PID> csvLogColumnPids = new Dictionary<string, PID>();
		private static List<string> csvLogColumns;
		private static DateTime csvLogStart;
		private static EventHandler<ConnectionStateEventArgs> connectionStateChanged;

		private static void handleConnectionStateChanged(object sender, ConnectionStateEventArgs e)
		{
			CoreFoundation.DispatchQueue.MainQueue.DispatchAsync(() =>
			{
				EventHandler<ConnectionStateEventArgs> handler = connectionStateChanged;
				if (handler != null)
					handler(sender, e);
			});
		}

		/// <summary>
		/// Keeps a numeric value of the frame under its column, "Name (units)", when the log records the parameter:
		/// the items chosen in the logging setup (<see cref="PIDs.LoggedItems"/>), or every one while none is.
		/// </summary>
		private static void handleCSVLogValue(object sender, PIDResponseEventArgs e)
		{
			PID pid = e.Block.Response.Pid;
			if (e.Statistics == null || pid == null)
				return;
			List<PIDLoggableItem> logged = PIDs.Instance.LoggedItems.OfType<PIDLoggableItem>().ToList();
			if (logged.Count > 0 && !logged.Any(item => item.PID == pid))
				return;
			string column = pid.Units.Length == 0 ? e.Key : e.Key + " (" + pid.Units + ")";
			lock (csvLogSync)
			{
				csvLogFrame[column] = e.Statistics.Last.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
				csvLogColumnPids[column] = pid;
			}
		}

		/// <summary>
		/// Writes the frame's values as a row (after the header, written with the first frame that has values:
		/// its columns are the log's); a column without a value in the frame gets the filler value.
		/// </summary>
		private static void handleCSVLogFrame(object sender, PIDFrameCompletedEventArgs e)
		{
			lock (csvLogSync)
			{
				if (CurrentCSVLogFile == null || csvLogFrame.Count == 0)
					return;
				string filler = WelmeBex.Utilities.Logging.CSVLogFile.FillerValue;
				System.Text.StringBuilder text = new System.Text.StringBuilder();
				if (csvLogColumns == null)
				{
					csvLogColumns = new List<string>(csvLogFrame.Keys);
					text.AppendLine("DT,Latitude,Longitude,Altitude,Time (s)," + string.Join(",", csvLogColumns));
				}
				DateTime now = DateTime.Now;
				WelmeBex.Utilities.Locations.Location location = WelmeBex.Utilities.Locations.LocationManager.Instance.LastLocation;
				System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
				List<string> row = new List<string>
				{
					now.ToString("yyyy-MM-dd HH:mm:ss", invariant),
					location == null ? filler : location.Latitude.ToString(invariant),
					location == null ? filler : location.Longitude.ToString(invariant),
					filler,
					(now - csvLogStart).TotalSeconds.ToString("0.###", invariant)
				};
				foreach (string column in csvLogColumns)
				{
					string value;
					row.Add(csvLogFrame.TryGetValue(column, out value) ? value : filler);
				}
				text.AppendLine(string.Join(",", row));
				csvLogFrame.Clear();
				System.IO.File.AppendAllText(CurrentCSVLogFile.CSVFilePath, text.ToString());
			}
		}

		#endregion

		#region Private members

		private readonly object sync = new object();
		private int frameHandlers;

		private void handleNewPIDResponse(object sender, PIDResponseEventArgs e)
		{
			if (e.Statistics == null)
				return;
			DateTime now = DateTime.Now;
			foreach (LoggableItem item in this.AvailableLoggableItems)
			{
				TripMeter meter = item as TripMeter;
				if (meter != null)
					meter.Sample(e.Key, e.Statistics.Last, now);
			}
		}

		#endregion
	}
}
