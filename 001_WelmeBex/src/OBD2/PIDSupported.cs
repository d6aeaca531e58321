namespace WelmeBex.OBD2
{
	/// <summary>
	/// A parameter the vehicle supports, chosen to be read (e.g. for a log).
	/// </summary>
	public sealed class PIDSupported
	{
		private PIDSupported(PID pid)
		{
			this.Pid = pid;
		}

		/// <summary>
		/// The parameter.
		/// </summary>
		public PID Pid { get; }

		/// <summary>
		/// Chooses the parameter.
		/// </summary>
		public static PIDSupported Create(PID pid)
		{
			return new PIDSupported(pid);
		}
	}
}
