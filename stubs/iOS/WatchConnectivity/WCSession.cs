// Stand-in of iOS's WatchConnectivity.WCSession (host): the link to a paired watch (none here).
using Foundation;

namespace WatchConnectivity
{
	/// <summary>
	/// The session with the paired watch.
	/// </summary>
	public class WCSession : NSObject
	{
		WCSession()
		{
		}
	}
}
