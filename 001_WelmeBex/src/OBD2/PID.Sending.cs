using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Whether the live-data polling asks the connected vehicle for a parameter (its "sending setting").
	/// </summary>
	public sealed partial class PID
	{
		/// <summary>
		/// Every standard parameter of service 01, in number order.
		/// </summary>
		internal static IReadOnlyList<PID> All
		{
			get { return standard; }
		}

		/// <summary>
		/// Whether the live-data polling asks the vehicle for the parameter: so when the connected vehicle
		/// supports it (<see cref="UpdatePidSendingSettings"/>).
		/// </summary>
		public bool IsSent { get; private set; }

		/// <summary>
		/// Sets <see cref="IsSent"/> from the connected vehicle: on when the ECU the scan tool reads (all that
		/// answered, for the automatic choice) says it supports the parameter, off otherwise and while not connected.
		/// </summary>
		public void UpdatePidSendingSettings()
		{
			this.IsSent = ScanTool.Instance.CachedPids.Supports(this);
		}
	}
}
