namespace WelmeBex.Utilities
{
	/// <summary>
	/// The parts of the app that post status messages; each posts its own messages.
	/// </summary>
	public enum StatusSubscriber
	{
		/// <summary>
		/// Location services: whether the app may use the location and is following it.
		/// </summary>
		LocationManagement = 0
	}
}
