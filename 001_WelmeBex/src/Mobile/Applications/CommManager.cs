using System.Collections.Generic;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Sensors;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The parameters and sensors whose values the dashboard's active page shows: the dashboard takes the values
	/// of those parameters from the live polling (<see cref="DorsaRioSharedDataObject"/>). Changes to the lists are
	/// made under <see cref="SyncRoot"/>.
	/// </summary>
	internal sealed class CommManager
	{
		#region Private fields

		private static readonly CommManager instance = new CommManager();

		private readonly List<PID> pidsToMonitor = new List<PID>();
		private readonly List<SensorMeasuringDevice> sensorsToMonitor = new List<SensorMeasuringDevice>();

		#endregion

		#region Internal members

		/// <summary>
		/// The lock of the lists.
		/// </summary>
		internal static readonly object SyncRoot = new object();

		/// <summary>
		/// The app's monitor.
		/// </summary>
		internal static CommManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// The parameters monitored.
		/// </summary>
		internal IList<PID> PIDsToMonitor
		{
			get { return this.pidsToMonitor; }
		}

		/// <summary>
		/// The sensors monitored.
		/// </summary>
		internal IList<SensorMeasuringDevice> SensorsToMonitor
		{
			get { return this.sensorsToMonitor; }
		}

		/// <summary>
		/// The connection whose parameters are read.
		/// </summary>
		internal OBDIIECUConnection ReadOptions
		{
			get { return Global.Connection; }
		}

		/// <summary>
		/// The scan tool's connection status: Connected once the connection is up.
		/// </summary>
		internal ConnectionStatus ConnectionStatus
		{
			get
			{
				ConnectionStatus status = ScanTool.Instance.ConnectionDetails.ConnectionStatus;
				return status == ConnectionStatus.UpAndRunning ? ConnectionStatus.Connected : status;
			}
		}

		internal void AddPidToMonitor(PID pid)
		{
			addOnce(this.pidsToMonitor, pid);
		}

		internal void RemovePIDToMonitor(PID pid)
		{
			remove(this.pidsToMonitor, pid);
		}

		internal void AddSensorToMonitor(SensorMeasuringDevice sensor)
		{
			addOnce(this.sensorsToMonitor, sensor);
		}

		internal void RemoveSensorToMonitor(SensorMeasuringDevice sensor)
		{
			remove(this.sensorsToMonitor, sensor);
		}

		#endregion

		#region Private methods

		private static void addOnce<T>(List<T> list, T item)
		{
			lock (SyncRoot)
			{
				if (!list.Contains(item))
					list.Add(item);
			}
		}

		private static void remove<T>(List<T> list, T item)
		{
			lock (SyncRoot)
			{
				list.Remove(item);
			}
		}

		#endregion
	}
}
