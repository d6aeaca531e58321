// Stand-in of iOS's UIKit.UIProgressView (host): a bar that shows how far a task got.
namespace UIKit
{
	/// <summary>
	/// A bar that shows how far a task got.
	/// </summary>
	public class UIProgressView : UIView
	{
		/// <summary>
		/// How far the task got, from 0 to 1.
		/// </summary>
		public float Progress { get; set; }
	}
}
