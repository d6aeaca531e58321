// Stand-in of iOS's UIKit.UIActivityIndicatorView (host): a spinner that shows work under way.
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// How an activity indicator looks.
	/// </summary>
	public enum UIActivityIndicatorViewStyle
	{
		WhiteLarge,
		White,
		Gray
	}

	/// <summary>
	/// A spinner that shows work under way.
	/// </summary>
	public class UIActivityIndicatorView : UIView
	{
		/// <summary>
		/// Creates the spinner with its frame.
		/// </summary>
		public UIActivityIndicatorView(CGRect frame) : base(frame)
		{
		}

		/// <summary>
		/// How it looks.
		/// </summary>
		public UIActivityIndicatorViewStyle ActivityIndicatorViewStyle { get; set; }

		/// <summary>
		/// Whether it spins.
		/// </summary>
		public bool IsAnimating { get; private set; }

		/// <summary>
		/// Starts spinning.
		/// </summary>
		public void StartAnimating()
		{
			IsAnimating = true;
		}
	}
}
