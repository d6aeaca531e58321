namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// What the platform gives a gauge view as it is created. The gauge views take it and keep
	/// nothing of it.
	/// </summary>
	internal class PlatformContext
	{
		/// <summary>
		/// The context the app's gauge views are made with.
		/// </summary>
		internal static PlatformContext SharedContext { get; } = new PlatformContext();

		/// <summary>
		/// The screen the gauges are shown on.
		/// </summary>
		internal UIKit.UIViewController ViewController { get; set; }
	}
}
