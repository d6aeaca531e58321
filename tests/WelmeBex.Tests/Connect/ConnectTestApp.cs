using Foundation;
using UIKit;

namespace WelmeBex.Tests.Connect
{
	/// <summary>
	/// The app as the connect tests start it: a window whose navigation controller shows an empty home screen.
	/// </summary>
	[Register("ConnectTestApp")]
	public class ConnectTestApp : UIApplicationDelegate
	{
		public override bool FinishedLaunching(UIApplication application, NSDictionary launchOptions)
		{
			UIWindow window = new UIWindow(UIScreen.MainScreen.Bounds);
			window.RootViewController = new UINavigationController(new UIViewController { Title = "Home" });
			window.MakeKeyAndVisible();
			return true;
		}
	}
}
