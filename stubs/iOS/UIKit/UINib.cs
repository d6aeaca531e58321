// Stand-in of iOS's UIKit.UINib (host): an interface file of the bundle. The host loads none.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// An interface file (nib) of the bundle; the host has none, so views are built in code.
	/// </summary>
	public class UINib : NSObject
	{
	}
}
