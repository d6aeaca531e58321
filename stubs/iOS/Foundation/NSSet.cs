// Stand-in of iOS's Foundation.NSSet (host): an unordered set of objects.
namespace Foundation
{
	/// <summary>
	/// An unordered set of objects (here: the touches of an event).
	/// </summary>
	public class NSSet : NSObject
	{
	}
}
