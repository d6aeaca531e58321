namespace WelmeBex.OBD2.Vehicle
{
	/// <summary>
	/// An OBD-II parameter of service 01 (PID).
	/// </summary>
	public sealed class ParameterIdentification
	{
		private ParameterIdentification(byte pid)
		{
			this.PID = pid;
		}

		/// <summary>
		/// Vehicle speed (PID 0D), in km/h.
		/// </summary>
		public static ParameterIdentification Speed { get; } = new ParameterIdentification(0x0D);

		/// <summary>
		/// The parameter's number.
		/// </summary>
		public byte PID { get; }
	}
}
