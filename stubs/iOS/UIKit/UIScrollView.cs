// Stand-in of iOS's UIKit.UIScrollView (host): a view holding its content size and offset.
using System;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A view whose content can be larger than itself and scrolled.
	/// </summary>
	public class UIScrollView : UIView
	{
		CGPoint contentOffset;

		/// <summary>
		/// Creates the scroll view.
		/// </summary>
		public UIScrollView()
		{
		}

		/// <summary>
		/// Creates the scroll view with its frame.
		/// </summary>
		public UIScrollView(CGRect frame) : base(frame)
		{
		}

		/// <summary>
		/// The defaults set for all scroll views.
		/// </summary>
		public static new UIViewAppearance Appearance { get; } = new UIViewAppearance();

		/// <summary>
		/// The size of the content.
		/// </summary>
		public CGSize ContentSize { get; set; }

		/// <summary>
		/// How far the scroll indicators keep from the edges.
		/// </summary>
		public UIEdgeInsets ScrollIndicatorInsets { get; set; }

		/// <summary>
		/// The content point shown at the top left; setting it raises Scrolled.
		/// </summary>
		public CGPoint ContentOffset
		{
			get { return contentOffset; }
			set
			{
				contentOffset = value;
				EventHandler handler = Scrolled;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Whether scrolling stops on multiples of the view's size.
		/// </summary>
		public bool PagingEnabled { get; set; }

		/// <summary>
		/// Whether the content bounces vertically even when it fits.
		/// </summary>
		public bool AlwaysBounceVertical { get; set; }

		/// <summary>
		/// Whether the content bounces horizontally even when it fits.
		/// </summary>
		public bool AlwaysBounceHorizontal { get; set; }

		/// <summary>
		/// Whether the content bounces past its edges.
		/// </summary>
		public bool Bounces { get; set; }

		/// <summary>
		/// The pull-to-refresh control.
		/// </summary>
		public UIRefreshControl RefreshControl { get; set; }

		/// <summary>
		/// Raised when the content offset changes.
		/// </summary>
		public event EventHandler Scrolled;

		/// <summary>
		/// Scrolls to the offset (at once: the stand-in does not animate).
		/// </summary>
		public void SetContentOffset(CGPoint contentOffset, bool animated)
		{
			ContentOffset = contentOffset;
		}

		/// <summary>
		/// Shows the scroll indicators for a moment (nothing to show here).
		/// </summary>
		public void FlashScrollIndicators()
		{
		}

		/// <summary>
		/// Scrolls so the rectangle of the content shows: the offset becomes the rectangle's origin.
		/// </summary>
		public void ScrollRectToVisible(CGRect rect, bool animated)
		{
			ContentOffset = rect.Location;
		}

		/// <summary>
		/// Gives the view that zooming scales (null: none).
		/// </summary>
		public Func<UIScrollView, UIView> ViewForZoomingInScrollView { get; set; }
	}
}
