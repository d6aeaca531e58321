namespace WelmeBex.OBD2.Vehicle
{
	/// <summary>
	/// A value the vehicle gives: one parameter of one module, with its last reading.
	/// </summary>
	public sealed class Signal
	{
		internal Signal(OBDModuleId module, byte pid)
		{
			this.Module = module;
			this.Pid = pid;
		}

		/// <summary>
		/// The module it is read from.
		/// </summary>
		public OBDModuleId Module { get; }

		/// <summary>
		/// The parameter's number (service 01).
		/// </summary>
		public byte Pid { get; }

		/// <summary>
		/// The last reading; null until it has been read.
		/// </summary>
		public double? NumericValue { get; internal set; }
	}
}
