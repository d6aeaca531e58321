namespace WelmeBex.OBD2
{
	/// <summary>
	/// A request the app sent to the vehicle, kept in the history of requests
	/// (<see cref="WelmeBex.Utilities.PersistentStorageManager"/>).
	/// </summary>
	public sealed class ScanToolCommand
	{
		/// <summary>
		/// The request (hex digits, e.g. "03") and what the vehicle answered (may be empty).
		/// </summary>
		public ScanToolCommand(string command, string response)
		{
			this.Command = command;
			this.Response = response;
		}

		/// <summary>
		/// The request.
		/// </summary>
		public string Command { get; }

		/// <summary>
		/// What the vehicle answered.
		/// </summary>
		public string Response { get; }
	}
}
