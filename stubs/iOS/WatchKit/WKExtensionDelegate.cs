// Stand-in of watchOS's WatchKit.WKExtensionDelegate (host): the watch extension's own delegate.
using Foundation;

namespace WatchKit
{
	/// <summary>
	/// Told by the extension when the watch app has launched, comes to the front and leaves it.
	/// </summary>
	public class WKExtensionDelegate : NSObject
	{
		/// <summary>
		/// The watch app has launched.
		/// </summary>
		public virtual void ApplicationDidFinishLaunching()
		{
		}

		/// <summary>
		/// The watch app is in front.
		/// </summary>
		public virtual void ApplicationDidBecomeActive()
		{
		}

		/// <summary>
		/// The watch app is about to leave the front.
		/// </summary>
		public virtual void ApplicationWillResignActive()
		{
		}
	}
}
