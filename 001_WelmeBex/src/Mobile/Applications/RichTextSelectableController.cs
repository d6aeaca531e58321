using CoreGraphics;
using UIKit;
using WebKit;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A screen that shows HTML whose text can be selected, with a Done button that closes it.
	/// </summary>
	internal sealed class RichTextSelectableController : UIViewController
	{
		#region Private fields

		private readonly string html;
		private readonly string screenName;

		#endregion

		#region Initialization

		/// <summary>
		/// The screen showing html under the title; the analytics know it by the class and method that opened it.
		/// </summary>
		internal RichTextSelectableController(string html, string title, string openedByClass, string openedByMethod)
		{
			this.html = html;
			this.screenName = openedByClass + "/" + openedByMethod;
			this.Title = title;
		}

		#endregion

		#region UIViewController

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			WKWebView web = new WKWebView(CGRect.Empty, new WKWebViewConfiguration());
			web.LoadHtmlString(this.html, null);
			View.AddSubview(web);
			UIButton done = new UIButton(UIButtonType.Custom);
			done.SetTitle("Done", UIControlState.Normal);
			done.TouchUpInside += (sender, e) => DismissViewController(true, null);
			View.AddSubview(done);
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);
			AnalyticsHelper.SetScreenName(this.screenName);
		}

		#endregion
	}
}
