namespace WelmeBex.OBD2
{
	/// <summary>
	/// One monitor of the vehicle's readiness status (service 01 PID 01): which monitor it is, whether the vehicle
	/// supports it, and whether the vehicle reports it complete.
	/// </summary>
	public sealed class TestStatus
	{
		internal TestStatus(MonitorType monitorType, AvailabilityStatus statusWhenAvailable, bool reportedComplete)
		{
			this.MonitorType = monitorType;
			this.StatusWhenAvailable = statusWhenAvailable;
			this.ReportedComplete = reportedComplete;
		}

		/// <summary>
		/// The monitor.
		/// </summary>
		public MonitorType MonitorType { get; }

		/// <summary>
		/// Whether the vehicle supports the monitor.
		/// </summary>
		public AvailabilityStatus StatusWhenAvailable { get; }

		/// <summary>
		/// Whether the vehicle reports the monitor complete since the codes were cleared.
		/// </summary>
		public bool ReportedComplete { get; }
	}
}
