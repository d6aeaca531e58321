namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Constants of the app's files.
	/// </summary>
	public static class DorsaRioUtilities
	{
		/// <summary>
		/// The separator of the fields of a comma-separated line.
		/// </summary>
		public const char COMMA_CHAR = ',';

		/// <summary>
		/// The first line of a user-PID file: the names of the fields of the lines that follow
		/// (<see cref="WelmeBex.OBD2.AdvancedUserPID.ToString"/>).
		/// </summary>
		public const string USER_DEFINED_PID_METADATA = "Name,PID,Mode,Header,Response Bytes,Formula,Units,Min Value,Max Value,Module,Transmit Header,Receive Attributes,Enhanced Manufacturer,Mode 22 Supported,Enabled,Description";
	}
}
