using System;
using System.Linq;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// The vehicle the scan tool is connected to. Each time a connection is up and running, it tells whether
	/// the vehicle is the one connected last time (its VIN is kept in the preferences) or one that needs a
	/// configuration picked.
	/// </summary>
	public sealed class VehicleManager
	{
		#region Private fields

		private const string LastVinKey = "VehicleManager.LastVin";

		private static readonly VehicleManager instance = new VehicleManager();
		private static readonly object sync = new object();
		private static Vehicle defaultVehicle;
		private string activeVin;

		#endregion

		#region Initialization

		private VehicleManager()
		{
			ScanTool.Instance.ConnectionDetailsChanged += this.handleConnectionDetailsChanged;
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised (on a background thread) when the vehicle connected last time connects again.
		/// </summary>
		public event EventHandler<VehicleEventArgs> NewVehicleConnected;

		/// <summary>
		/// Raised (on a background thread) when another vehicle connects, or one that gives no VIN.
		/// </summary>
		public event EventHandler<NeedVehicleSelectionEventArgs> NeedVehicleSelection;

		/// <summary>
		/// Raised (on a thread of its own) when a connection comes up with another vehicle (VIN) than the one before:
		/// the <see cref="DefaultVehicle"/> is that vehicle.
		/// </summary>
		public event EventHandler<VehicleEventArgs> ActiveVehicleChanged;

		#endregion

		#region Public properties

		/// <summary>
		/// The app's vehicle manager.
		/// </summary>
		public static VehicleManager Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// The vehicle of the scan tool's connection, known by the VIN it gave (without a VIN while not
		/// connected or when the vehicle gives none): the saved vehicle with that VIN, if there is one. A vehicle
		/// set with the connection's VIN is the one given.
		/// </summary>
		public static Vehicle DefaultVehicle
		{
			get
			{
				string vin = ScanTool.Instance.ConnectionDetails.Vin;
				lock (sync)
				{
					if (defaultVehicle == null || defaultVehicle.VIN != vin)
						defaultVehicle = vehicleWithVin(vin);
					return defaultVehicle;
				}
			}
			set
			{
				lock (sync)
				{
					defaultVehicle = value;
				}
			}
		}

		/// <summary>
		/// The vehicle the app was connected to last time, known by the VIN kept in the preferences: the saved
		/// vehicle with that VIN, if there is one (without a VIN before any vehicle gave one).
		/// </summary>
		public static Vehicle LastVehicle
		{
			get { return vehicleWithVin(PreferenceStore.Shared.GetValueOrDefault<string>(LastVinKey, null)); }
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Asks (through <see cref="NeedVehicleSelection"/>) for a configuration to be picked for the vehicle
		/// of the connection.
		/// </summary>
		internal void RequestVehicleSelection()
		{
			EventHandler<NeedVehicleSelectionEventArgs> handler = this.NeedVehicleSelection;
			if (handler != null)
				handler(this, new NeedVehicleSelectionEventArgs(new VehicleWithEnhancedSupportFlag(DefaultVehicle)));
		}

		#endregion

		#region Private methods

		private static Vehicle vehicleWithVin(string vin)
		{
			return (vin == null ? null : Properties.Settings.Default.PrimaryVehicles.FirstOrDefault(v => v.VIN == vin)) ?? new Vehicle(vin);
		}

		private void handleConnectionDetailsChanged(object sender, ConnectionStatusDetailsEventArgs e)
		{
			if (e.ConnectionStatusDetails.ConnectionStatus != ConnectionStatus.UpAndRunning)
				return;

			string vin = e.ConnectionStatusDetails.Vin;
			VehicleWithEnhancedSupportFlag vehicle = new VehicleWithEnhancedSupportFlag(DefaultVehicle);
			EventHandler<VehicleEventArgs> activeVehicleChanged = this.ActiveVehicleChanged;
			if (vin != null && vin != this.activeVin)
			{
				this.activeVin = vin;
				if (activeVehicleChanged != null)
					System.Threading.Tasks.Task.Run(() => activeVehicleChanged(this, new VehicleEventArgs(vehicle)));
			}
			if (vin != null && vin == PreferenceStore.Shared.GetValueOrDefault<string>(LastVinKey, null))
			{
				EventHandler<VehicleEventArgs> handler = this.NewVehicleConnected;
				if (handler != null)
					handler(this, new VehicleEventArgs(vehicle));
				return;
			}

			if (vin != null)
				PreferenceStore.Shared.Set(LastVinKey, string.Empty, vin);
			this.RequestVehicleSelection();
		}

		#endregion
	}
}
