namespace WelmeBex.OBD2
{
	/// <summary>
	/// The connection a screen reads through (<see cref="ScanToolConnectionManager.GetLogicalScanToolConnection"/>).
	/// </summary>
	public sealed class ScanToolConnectionResult
	{
		internal ScanToolConnectionResult(OBDIIECUConnection connection)
		{
			this.Connection = connection;
		}

		/// <summary>
		/// The app's OBD-II connection.
		/// </summary>
		public OBDIIECUConnection Connection { get; }
	}
}
