namespace WelmeBex.OBD2
{
	/// <summary>
	/// The vehicle did not answer a request: the adapter said "NO DATA", or the ECUs only refused it.
	/// </summary>
	public class NoDataException : ScanToolException
	{
		/// <summary>
		/// Creates the exception with a message naming the request.
		/// </summary>
		public NoDataException(string message)
			: base(ConnectionFailureReason.VehicleNotResponding, message)
		{
		}
	}
}
