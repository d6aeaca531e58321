using Foundation;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Monitors the battery of the vehicle through a Bluetooth LE battery monitor and keeps the day's
	/// results for the watch. This host has no Bluetooth LE, so no monitor is ever found and the day has no
	/// results.
	/// </summary>
	internal sealed class BLEPeripheralVPW1Monitor
	{
		#region Private fields

		private static readonly BLEPeripheralVPW1Monitor sharedInstance = new BLEPeripheralVPW1Monitor();

		#endregion

		#region Internal properties

		/// <summary>
		/// The app's battery monitoring.
		/// </summary>
		internal static BLEPeripheralVPW1Monitor SharedInstance
		{
			get
			{
				return sharedInstance;
			}
		}

		/// <summary>
		/// The day's results.
		/// </summary>
		internal DailyInformation DailyInfo { get; } = new DailyInformation();

		/// <summary>
		/// Whether the monitoring has been started.
		/// </summary>
		internal bool IsMonitoring { get; private set; }

		#endregion

		#region Internal methods

		/// <summary>
		/// Starts looking for the battery monitor (or goes on looking).
		/// </summary>
		internal void Start()
		{
			this.IsMonitoring = true;
		}

		#endregion

		#region Nested types

		/// <summary>
		/// One day's battery results.
		/// </summary>
		internal sealed class DailyInformation
		{
			/// <summary>
			/// The results by name; null until the monitor has given some.
			/// </summary>
			internal NSDictionary Results { get; set; }
		}

		#endregion
	}
}
