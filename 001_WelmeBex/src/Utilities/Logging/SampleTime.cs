namespace WelmeBex.Utilities.Logging
{
	/// <summary>
	/// The interval between the samples of a data log; stored by the logging preferences as its integer value.
	/// </summary>
	internal enum SampleTime
	{
	}
}
