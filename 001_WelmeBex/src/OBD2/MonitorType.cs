namespace WelmeBex.OBD2
{
	/// <summary>
	/// A readiness monitor (SAE J1979 service 01 PID 01): its name, and whether it runs continuously.
	/// </summary>
	public sealed class MonitorType
	{
		internal MonitorType(string name, bool isContinuous)
		{
			this.Name = name;
			this.IsContinuous = isContinuous;
		}

		/// <summary>
		/// The monitor's name, e.g. "Catalyst".
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Whether the monitor runs all the time (misfire, fuel system, comprehensive component).
		/// </summary>
		public bool IsContinuous { get; }
	}
}
