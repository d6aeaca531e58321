// Stand-in of iOS's WebKit.WKWebView (host): a web view that remembers what it was asked to load.
using CoreGraphics;
using Foundation;
using UIKit;

namespace WebKit
{
	/// <summary>
	/// A view that shows web content. The stand-in renders nothing; it keeps the last load.
	/// </summary>
	public class WKWebView : UIView
	{
		/// <summary>
		/// Creates the web view.
		/// </summary>
		public WKWebView(CGRect frame, WKWebViewConfiguration configuration) : base(frame)
		{
			Configuration = configuration;
		}

		/// <summary>
		/// The settings the view was created with.
		/// </summary>
		internal WKWebViewConfiguration Configuration { get; private set; }

		/// <summary>
		/// The URL last loaded (or the base URL of the last data loaded).
		/// </summary>
		internal NSUrl Url { get; private set; }

		/// <summary>
		/// The data last loaded.
		/// </summary>
		internal NSData Data { get; private set; }

		/// <summary>
		/// The HTML last loaded.
		/// </summary>
		internal string Html { get; private set; }

		/// <summary>
		/// The view that scrolls the content.
		/// </summary>
		public UIScrollView ScrollView { get; } = new UIScrollView();

		/// <summary>
		/// Shows the HTML; relative references resolve against the base URL.
		/// </summary>
		public void LoadHtmlString(string htmlString, NSUrl baseUrl)
		{
			Html = htmlString;
			Url = baseUrl;
			Data = null;
		}

		/// <summary>
		/// Loads the URL of the request.
		/// </summary>
		public void LoadRequest(NSUrlRequest request)
		{
			Url = request == null ? null : request.Url;
			Data = null;
		}

		/// <summary>
		/// Shows the data as the given MIME type.
		/// </summary>
		public void LoadData(NSData data, string mimeType, string characterEncodingName, NSUrl baseUrl)
		{
			Data = data;
			Url = baseUrl;
		}
	}
}
