namespace WelmeBex.OBD2
{
	/// <summary>
	/// A vehicle module (ECU) the user can pick to read or clear its trouble codes.
	/// </summary>
	public interface IModule
	{
		/// <summary>
		/// The module's name as the user sees it.
		/// </summary>
		string DisplayTitle { get; }
	}
}
