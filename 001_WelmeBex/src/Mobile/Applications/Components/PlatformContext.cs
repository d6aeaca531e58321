namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// What the platform gives a gauge view as it is created. The gauge views take it and keep
	/// nothing of it.
	/// </summary>
	internal class PlatformContext
	{
	}
}
