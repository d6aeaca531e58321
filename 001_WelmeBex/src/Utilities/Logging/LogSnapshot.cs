namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// One set of logged values, queued for a live map path.
	/// </summary>
	public class LogSnapshot
	{
	}
}
