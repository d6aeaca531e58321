// Stand-in of iOS's UIKit.UIGestureRecognizerDelegate (host): decides what a gesture recognizer may do.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// Decides what a gesture recognizer may do; the host has no gestures, so it is never asked.
	/// </summary>
	public class UIGestureRecognizerDelegate : NSObject
	{
	}
}
