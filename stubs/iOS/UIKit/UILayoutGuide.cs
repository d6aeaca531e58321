// Stand-in of iOS's UIKit.UILayoutGuide (host): a rectangle for constraints, such as the safe area.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// An area that constraints can refer to.
	/// </summary>
	public class UILayoutGuide : NSObject
	{
		NSLayoutXAxisAnchor leadingAnchor;
		NSLayoutXAxisAnchor trailingAnchor;
		NSLayoutYAxisAnchor topAnchor;
		NSLayoutYAxisAnchor bottomAnchor;

		internal UILayoutGuide()
		{
		}

		/// <summary>
		/// The leading edge.
		/// </summary>
		public NSLayoutXAxisAnchor LeadingAnchor
		{
			get { return leadingAnchor ?? (leadingAnchor = new NSLayoutXAxisAnchor()); }
		}

		/// <summary>
		/// The trailing edge.
		/// </summary>
		public NSLayoutXAxisAnchor TrailingAnchor
		{
			get { return trailingAnchor ?? (trailingAnchor = new NSLayoutXAxisAnchor()); }
		}

		/// <summary>
		/// The top edge.
		/// </summary>
		public NSLayoutYAxisAnchor TopAnchor
		{
			get { return topAnchor ?? (topAnchor = new NSLayoutYAxisAnchor()); }
		}

		/// <summary>
		/// The bottom edge.
		/// </summary>
		public NSLayoutYAxisAnchor BottomAnchor
		{
			get { return bottomAnchor ?? (bottomAnchor = new NSLayoutYAxisAnchor()); }
		}
	}
}
