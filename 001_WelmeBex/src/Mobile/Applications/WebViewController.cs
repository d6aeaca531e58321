/*
 * Shows the page at the given path in a web view pinned to the safe area. The page is loaded when
 * the view loads.
 */
using System;

using UIKit;
using WebKit;
using CoreGraphics;
using Foundation;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.Mobile.Applications
{
	public class WebViewController : UIViewController
	{
		private string htmlFilePath;
		private WKWebView webView;


		public WebViewController (string title, string htmlFilePath): base()
		{

			this.htmlFilePath = htmlFilePath;
			Title = title;
		}

		
		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			// The starting frame is dropped in favour of the constraints below once autoresizing
			// is turned off. The web view is sent behind any other subviews.
			webView = new WKWebView(this.View.Frame, new WKWebViewConfiguration());
			this.View.AddSubview(webView);
			this.View.SendSubviewToBack(webView);
			webView.TranslatesAutoresizingMaskIntoConstraints = false;
			webView.LeadingAnchor.ConstraintEqualTo(View.SafeAreaLayoutGuide.LeadingAnchor).Active = true;
			webView.TrailingAnchor.ConstraintEqualTo(View.SafeAreaLayoutGuide.TrailingAnchor).Active = true;
			webView.TopAnchor.ConstraintEqualTo(View.SafeAreaLayoutGuide.TopAnchor).Active = true;
			webView.BottomAnchor.ConstraintEqualTo(View.SafeAreaLayoutGuide.BottomAnchor).Active = true;

			// The path is parsed as a URI, so it must be absolute, such as a file URI. A relative
			// path makes the Uri constructor throw.
			webView.LoadRequest(new NSUrlRequest(new Uri(htmlFilePath)));
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
		}
		
	}
}
