// Stand-in of iOS's Foundation.NSDecimalNumber (host): a decimal number object.
namespace Foundation
{
	/// <summary>
	/// A decimal number as an object.
	/// </summary>
	public class NSDecimalNumber : NSNumber
	{
		internal NSDecimalNumber(decimal value) : base(value)
		{
		}
	}
}
