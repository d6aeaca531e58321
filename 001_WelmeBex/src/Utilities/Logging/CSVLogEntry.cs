namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// The item a CSV data log was written for: its OBD-II mode and PID, as hex text ("01", "0C"); a data log of
	/// several items names each mode and PID once, joined by "-" ("01", "0C-0D").
	/// </summary>
	public sealed class CSVLogEntry
	{
		#region Public properties

		/// <summary>
		/// The mode of the logged item.
		/// </summary>
		public string ModeString { get; set; }

		/// <summary>
		/// The PID of the logged item.
		/// </summary>
		public string PidString { get; set; }

		#endregion
	}
}
