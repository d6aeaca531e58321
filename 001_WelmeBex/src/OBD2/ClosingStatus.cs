namespace WelmeBex.OBD2
{
	/// <summary>
	/// Whether a screen still uses the app's OBD-II connection.
	/// </summary>
	public enum ClosingStatus
	{
		/// <summary>
		/// A screen uses the connection.
		/// </summary>
		Active,
		/// <summary>
		/// The screen that used the connection has closed.
		/// </summary>
		Closed
	}
}
