using System;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.SolutionAssembly.OBD2Methods
{
	/// <summary>
	/// Speeds in the unit system of the preferences: miles per hour in standard units, km/h in metric units; and the
	/// scan tool's connection and live values as the performance screen follows them.
	/// </summary>
	public static class OBD2Methods
	{
		/// <summary>
		/// The readiness at which nothing is known of the vehicle: no connection.
		/// </summary>
		public const ConnectionStatus UnknownConnectionState = ConnectionStatus.Disconnected;

		/// <summary>
		/// The readiness below which no connection is even being made.
		/// </summary>
		public const ConnectionStatus BelowMinimumConnectionReadyState = ConnectionStatus.Connecting;

		/// <summary>
		/// The least readiness at which the vehicle's values are read: the connection up and running.
		/// </summary>
		public const ConnectionStatus MinimumConnectionReadyState = ConnectionStatus.UpAndRunning;

		/// <summary>
		/// Raised each time the connection's status changes (<see cref="ScanTool.ConnectionChanged"/>).
		/// </summary>
		public static event EventHandler<ConnectionStateEventArgs> ConnectionChanged
		{
			add { ScanTool.Instance.ConnectionChanged += value; }
			remove { ScanTool.Instance.ConnectionChanged -= value; }
		}

		/// <summary>
		/// Raised with <see cref="ConnectionChanged"/>, with the details (<see cref="ScanTool.ConnectionDetailsChanged"/>).
		/// </summary>
		public static event EventHandler<ConnectionStatusDetailsEventArgs> ConnectionStatusDetailsChanged
		{
			add { ScanTool.Instance.ConnectionDetailsChanged += value; }
			remove { ScanTool.Instance.ConnectionDetailsChanged -= value; }
		}

		/// <summary>
		/// The number of the current connection (of its attempt): a new connection has a new number.
		/// </summary>
		public static int CurrentConnectionId
		{
			get { return ScanTool.Instance.ConnectionAttempt; }
		}

		/// <summary>
		/// The status of the scan tool's connection.
		/// </summary>
		public static ConnectionStatus ConnectionStatus
		{
			get { return ScanTool.Instance.ConnectionDetails.ConnectionStatus; }
		}

		/// <summary>
		/// Whether the scan tool made the connection with the adapter itself, not through the Bluetooth assist
		/// (<see cref="WelmeBex.Mobile.Applications.Components.Settings.BluetoothAssist"/>).
		/// </summary>
		public static bool ConnectionEstablishedDirectly
		{
			get { return !WelmeBex.Mobile.Applications.Components.Settings.BluetoothAssist; }
		}

		/// <summary>
		/// The monitor of the live values: the live polling.
		/// </summary>
		internal static DorsaRioSharedDataObject PIDMonitor
		{
			get { return DorsaRioSharedDataObject.Instance; }
		}

		/// <summary>
		/// The abbreviation of the current unit system's unit for a speed of the given kind, e.g. "mph".
		/// </summary>
		public static string GetSpeedUnitsInCurrentUnitSystem(UnitSpeed unit)
		{
			return PreferencesHelper.DisplayUnitSystem == UnitSystem.Metric ? Context.SIBKilometresPerHourAbbreviation : Context.SIBMilesPerHourAbbreviation;
		}

		/// <summary>
		/// A speed in km/h (as the vehicle gives it) in the current unit system's unit.
		/// </summary>
		public static double GetSpeedInCurrentUnitSystem(double speedKmh)
		{
			return PreferencesHelper.DisplayUnitSystem == UnitSystem.Metric ? speedKmh : speedKmh.KPHtoMPH();
		}

		/// <summary>
		/// A speed in the current unit system's unit in km/h.
		/// </summary>
		public static double GetSpeedInKmh(double speed)
		{
			return PreferencesHelper.DisplayUnitSystem == UnitSystem.Metric ? speed : speed.MPHtoKPH();
		}
	}
}
