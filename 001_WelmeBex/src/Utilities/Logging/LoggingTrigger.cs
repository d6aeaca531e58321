namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// What starts a data log; stored by the logging preferences as its integer value.
	/// </summary>
	internal enum LoggingTrigger
	{
	}
}
