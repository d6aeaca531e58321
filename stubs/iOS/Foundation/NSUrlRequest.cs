// Stand-in of iOS's Foundation.NSUrlRequest (host): a request for a URL.
namespace Foundation
{
	/// <summary>
	/// A request to load a URL.
	/// </summary>
	public class NSUrlRequest : NSObject
	{
		/// <summary>
		/// A request for the URL.
		/// </summary>
		public NSUrlRequest(NSUrl url)
		{
			Url = url;
		}

		/// <summary>
		/// A request for the URL.
		/// </summary>
		public static NSUrlRequest FromUrl(NSUrl url)
		{
			return new NSUrlRequest(url);
		}

		/// <summary>
		/// The requested URL.
		/// </summary>
		internal NSUrl Url { get; private set; }
	}
}
