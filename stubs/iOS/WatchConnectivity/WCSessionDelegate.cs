// Stand-in of iOS's WatchConnectivity.WCSessionDelegate (host): receives the watch's messages.
using Foundation;

namespace WatchConnectivity
{
	/// <summary>
	/// Answers a message from the watch.
	/// </summary>
	public delegate void WCSessionReplyHandler(NSDictionary<NSString, NSObject> replyMessage);

	/// <summary>
	/// What receives a session's messages.
	/// </summary>
	public interface IWCSessionDelegate
	{
	}

	/// <summary>
	/// Receives what the watch sends.
	/// </summary>
	public class WCSessionDelegate : NSObject, IWCSessionDelegate
	{
		/// <summary>
		/// Called with a message that expects a reply.
		/// </summary>
		public virtual void DidReceiveMessage(WCSession session, NSDictionary<NSString, NSObject> message, WCSessionReplyHandler replyHandler)
		{
		}
	}
}
