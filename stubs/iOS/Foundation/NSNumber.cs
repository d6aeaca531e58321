// Stand-in of iOS's Foundation.NSNumber (host): a number object.
namespace Foundation
{
	/// <summary>
	/// A number object.
	/// </summary>
	public class NSNumber : NSObject
	{
	}
}
