// Stand-in of iOS's UIKit.UIEvent (host): a touch or motion event.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A touch or motion event.
	/// </summary>
	public class UIEvent : NSObject
	{
	}
}
