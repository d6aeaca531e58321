namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A yes or no that may not have been given yet: Unknown until it is.
	/// </summary>
	public enum TriStateBoolean
	{
		Unknown = 0,
		False,
		True
	}
}
