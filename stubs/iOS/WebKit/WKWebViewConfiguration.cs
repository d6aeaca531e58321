// Stand-in of iOS's WebKit.WKWebViewConfiguration (host): settings for a web view.
using Foundation;

namespace WebKit
{
	/// <summary>
	/// Settings a web view is created with.
	/// </summary>
	public class WKWebViewConfiguration : NSObject
	{
	}
}
