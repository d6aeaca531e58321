// Stand-in of iOS's UIKit.UIPopoverPresentationController (host): where a popover points.
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// The anchor of a controller shown as a popover.
	/// </summary>
	public class UIPopoverPresentationController : NSObject
	{
		internal UIPopoverPresentationController()
		{
		}

		/// <summary>
		/// The view the popover points at.
		/// </summary>
		public UIView SourceView { get; set; }

		/// <summary>
		/// The rectangle in the source view the popover points at.
		/// </summary>
		public CGRect SourceRect { get; set; }

		/// <summary>
		/// Where the arrow may point.
		/// </summary>
		public UIPopoverArrowDirection PermittedArrowDirections { get; set; }
	}
}
