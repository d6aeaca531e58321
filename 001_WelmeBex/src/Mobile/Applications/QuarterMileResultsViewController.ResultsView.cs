using CoreGraphics;
using UIKit;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	public partial class QuarterMileResultsViewController
	{
		/// <summary>
		/// The width of the results shown in another screen.
		/// </summary>
		private const float ResultsViewWidth = 540;

		/// <summary>
		/// The page with the performance panel's button and row heights.
		/// </summary>
		public QuarterMileResultsViewController()
			: this(45, 30)
		{
		}

		/// <summary>
		/// The results of the last run for another screen to show: a view holding the scroll view of the results.
		/// </summary>
		public UIView CreateResultsView()
		{
			mainView = new QuarterMileResultsView();
			mainView.gridViewRowHeight = gridViewRowHeight;
			mainView.Frame = new CGRect(0, 0, ResultsViewWidth, 0);
			mainView.UpdateResults(ResultsHistoryManager.Instance.LatestPerformanceResult);
			mainView.Frame = new CGRect(0, 0, ResultsViewWidth, mainView.Height);

			scrollView = new UIScrollView(mainView.Frame) { BackgroundColor = Colors.MainBackground, ContentSize = mainView.Frame.Size };
			scrollView.Add(mainView);

			UIView view = new UIView(mainView.Frame);
			view.Add(scrollView);
			return view;
		}
	}
}
