// Stand-in of iOS's UIKit.UIPageControl (host): page dots holding the page count and current page; the host prints them as one line, and a tap moves a page.
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A row of dots that shows which page is shown.
	/// </summary>
	public class UIPageControl : UIControl
	{
		/// <summary>
		/// Creates the control.
		/// </summary>
		public UIPageControl()
		{
		}

		/// <summary>
		/// The page shown.
		/// </summary>
		public nint CurrentPage { get; set; }

		/// <summary>
		/// How many pages there are.
		/// </summary>
		public nint NumberOfPages { get; set; }

		/// <summary>
		/// Whether the dots hide when there is only one page.
		/// </summary>
		public bool HidesForSinglePage { get; set; }

		/// <summary>
		/// The colour of the current page's dot.
		/// </summary>
		public UIColor CurrentPageIndicatorTintColor { get; set; }

		/// <summary>
		/// A touch on the dots: it goes to the next page (to the one before from the last page) and raises ValueChanged.
		/// </summary>
		internal void Tap()
		{
			if (NumberOfPages < 2)
			{
				return;
			}
			CurrentPage = CurrentPage < NumberOfPages - 1 ? CurrentPage + 1 : CurrentPage - 1;
			SendValueChanged();
		}
	}
}
