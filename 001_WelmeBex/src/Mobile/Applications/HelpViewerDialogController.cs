/*
 * Shows a bundled HTML help page in a web view, under a navigation bar that copies its title and
 * buttons from the app's device navigation item. The page path is resolved and loaded when the
 * view loads.
 */
using Foundation;
using UIKit;
using WelmeBex.Utilities;
using CoreGraphics;
using WebKit;

namespace WelmeBex.Mobile.Applications
{
	public class HelpViewerDialogController : UIViewController {
		
		WKWebView webView;

		string htmlFileLocation;

		public HelpViewerDialogController (string title, string htmlFileLocation) {
			this.htmlFileLocation = htmlFileLocation;

			//Add close "X"
			LanromexBatteryDeviceNavigationItem navItem = new LanromexBatteryDeviceNavigationItem(title);

			NavigationItem.Title = navItem.Title;
			NavigationItem.LeftBarButtonItems = navItem.LeftBarButtonItems;
			NavigationItem.RightBarButtonItems = navItem.RightBarButtonItems;
		}

		public override void ViewDidLoad () {
			// Must call first
			base.ViewDidLoad ();

			// Sized to the view's bounds as they are at load time.
			this.webView = new WKWebView (this.View.Bounds, new WKWebViewConfiguration ());

			this.Add (this.webView);

			// The location is a format string whose {0} is filled with "en", so the English help
			// file is always the one loaded.
			string path = Global.HelpAssets.GetPath(string.Format(this.htmlFileLocation, "en"));

			NSUrl url = NSUrl.FromFilename(path);

			NSUrlRequest requsest = NSUrlRequest.FromUrl(url);

			this.webView.LoadRequest(requsest);
		}

		public override void ViewDidAppear(bool animated)
		{
		}

		protected override void Dispose (bool disposing)
		{
			webView = null;

			base.Dispose (disposing);
		}
	}
}
