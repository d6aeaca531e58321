// Stand-in of iOS's UIKit.UIOperationHandler (host): tells the system whether an operation worked.
namespace UIKit
{
	/// <summary>
	/// Called with whether the operation succeeded.
	/// </summary>
	public delegate void UIOperationHandler(bool succeeded);
}
