using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A section of the app's dialog screens.
	/// </summary>
	public class BaseSection : Section
	{
	}
}
