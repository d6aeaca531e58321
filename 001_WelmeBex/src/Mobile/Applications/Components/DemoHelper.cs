namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Whether the app is a demo build.
	/// </summary>
	internal static class DemoHelper
	{
		/// <summary>
		/// True in a demo build: one built with the constant DEMO.
		/// </summary>
		internal static bool IsDemo
		{
			get
			{
#if DEMO
				return true;
#else
				return false;
#endif
			}
		}
	}
}
