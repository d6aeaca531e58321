// Stand-in of iOS's UIKit.IUIViewControllerTransitionCoordinator (host): a transition under way (none here).
namespace UIKit
{
	/// <summary>
	/// Coordinates animations with a size or presentation change.
	/// </summary>
	public interface IUIViewControllerTransitionCoordinator
	{
	}
}
