using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// How the app's OBD-II work runs.
	/// </summary>
	public static class ObdBase
	{
		/// <summary>
		/// Whether the app runs its demo (a demo build, <see cref="DemoHelper.IsDemo"/>).
		/// </summary>
		public static bool IsBlackBoxDemoRunning
		{
			get { return DemoHelper.IsDemo; }
		}
	}
}
