// Stand-in of iOS's UIKit.UIDocument (host): the base of a document of the app.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A document of the app.
	/// </summary>
	public class UIDocument : NSObject
	{
	}
}
