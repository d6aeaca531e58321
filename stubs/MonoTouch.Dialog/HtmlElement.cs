// Stand-in of the MonoTouch.Dialog library: HtmlElement, a row that opens a web page.
using CoreGraphics;
using Foundation;
using UIKit;
using WebKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A row that, when tapped, shows the page at its URL in a web view.
	/// </summary>
	public class HtmlElement : Element
	{
		readonly string url;

		/// <summary>
		/// A row with its caption and the URL of its page.
		/// </summary>
		public HtmlElement(string caption, string url) : base(caption)
		{
			this.url = url;
		}

		/// <summary>
		/// Pushes a screen titled with the caption whose web view loads the page.
		/// </summary>
		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			UIViewController page = new UIViewController { Title = Caption };
			WKWebView web = new WKWebView(CGRect.Empty, new WKWebViewConfiguration());
			web.LoadRequest(new NSUrlRequest(new NSUrl(url)));
			page.View.AddSubview(web);
			dvc.NavigationController.PushViewController(page, true);
		}
	}
}
