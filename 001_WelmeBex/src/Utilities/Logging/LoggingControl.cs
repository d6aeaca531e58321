namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// How a data log is started and stopped; stored by the logging preferences as its integer value.
	/// </summary>
	internal enum LoggingControl
	{
	}
}
