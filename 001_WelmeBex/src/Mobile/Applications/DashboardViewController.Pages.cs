using System;
using System.Linq;
using CoreGraphics;
using MonoTouch.Dialog;
using UIKit;

using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The dashboard's pages side by side in a paging scroll view with page dots beneath, the live values its gauges
	/// show, and its edit mode.
	/// </summary>
	public partial class DashboardViewController
	{
		#region Constants

		/// <summary>
		/// The height of the page dots.
		/// </summary>
		const float PageControlHeight = 36;

		/// <summary>
		/// The height of the status and navigation bars above the pages.
		/// </summary>
		const float BarsHeight = 64;

		#endregion

		#region Private fields

		UIPopoverController popOver;

		#endregion

		#region Construction

		static DashboardViewController ()
		{
			PageFrameHeight = (float)UIScreen.MainScreen.Bounds.Height - BarsHeight - PageControlHeight;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Whether the gauges are in edit mode.
		/// </summary>
		bool IsInEditMode
		{
			get { return EnabledInEditMode; }
		}

		/// <summary>
		/// Whether the menu shows as a popover (on the iPad) rather than an action sheet.
		/// </summary>
		bool RequiresPopOver
		{
			get { return UIHelper.UserInterfaceIdiomIsPad; }
		}

		/// <summary>
		/// Whether the gauges' long presses are left to the gauges while a page lays itself out.
		/// </summary>
		public bool ExemptListeners { get; set; }

		/// <summary>
		/// The tab bar the dashboard is a tab of (null when it is none).
		/// </summary>
		internal UITabBarController TabController
		{
			get { return TabBarController; }
		}

		/// <summary>
		/// The tab of the dashboards' list among the tab bar's tabs (-1 when there is none).
		/// </summary>
		internal nint LibraryViewControllerIndex
		{
			get
			{
				return Array.FindIndex (TabController.ViewControllers, controller => (controller is UINavigationController navigation ? navigation.ViewControllers.FirstOrDefault () : controller) is LoadSaveDashboardsViewController);
			}
		}

		#endregion

		#region Pages

		/// <summary>
		/// Makes the scroll view that holds the pages, and the page dots beneath it.
		/// </summary>
		void createScrollViewAndPageControl ()
		{
			scrollView = new UIScrollView (new CGRect (0, 0, View.Bounds.Width, PageFrameHeight)) { PagingEnabled = true };
			pageControl = new UIPageControl { Frame = new CGRect (0, PageFrameHeight, View.Bounds.Width, PageControlHeight), HidesForSinglePage = false };
			pageControl.ValueChanged += PageControl_ValueChanged;
			View.AddSubviews (scrollView, pageControl);
		}

		/// <summary>
		/// Sizes the scroll view's content to the pages, sets the page dots, and shows the active page (of the
		/// preferences), which makes it the page whose gauges are read.
		/// </summary>
		void layoutControls ()
		{
			int pageCount = scrollView.Subviews.Length;
			scrollView.ContentSize = new CGSize (scrollView.Bounds.Width * pageCount, PageFrameHeight);
			pageControl.NumberOfPages = pageCount;
			int activeIndex = Math.Max (0, DashboardManager.Instance.Dashboards.ToList ().FindIndex (page => page.UniquePageId == Preferences.Current.ActiveDashboardPageId));
			if (pageCount > 0)
				ShowPage (Math.Min (activeIndex, pageCount - 1));
		}

		/// <summary>
		/// Scrolls to the page of the index (from 0).
		/// </summary>
		internal void ShowPage (int index)
		{
			pageControl.CurrentPage = index;
			scrollView.ContentOffset = new CGPoint (index * scrollView.Bounds.Width, 0);
		}

		/// <summary>
		/// Makes the dashboard of the id, at its page of the id, the active one and lays the pages out again.
		/// </summary>
		void setActiveDashboardIdAndPage (int dashboardId, int pageId)
		{
			Preferences.Current.SetActiveDashboardIdAndDashboardPageId (dashboardId, pageId);
			layoutPages (DashboardManager.Instance.Dashboards);
		}

		/// <summary>
		/// Makes the dashboard of the id (its one page) the active one and lays the pages out again.
		/// </summary>
		void setActiveDashboardIdAndPage (int dashboardId)
		{
			setActiveDashboardIdAndPage (dashboardId, dashboardId);
		}

		/// <summary>
		/// Opens the editor of the active page's gauge at the location touched in the list of the page's gauges,
		/// once that list is closed.
		/// </summary>
		void PageTouched (PanelLayoutLocation location)
		{
			DashboardItem dashboardItem = activeDashboard.GetDashboardItems ().FirstOrDefault (item => item.Location == location);
			if (dashboardItem != null)
				DismissViewController (true, () => ShowGaugeEditor (dashboardItem, activeDashboard));
		}

		/// <summary>
		/// The configuration screen of a digital gauge: the choice of its style among the templates, on the gauge's
		/// own configuration.
		/// </summary>
		void setupDigitalGaugeDisplayConfigurationScreen (DashboardItem dashboardItem, out RootElement displayConfigurationRoot, out DigitalGaugeConfiguration digitalGaugeConfiguration, RootElement loadTemplateRoot)
		{
			digitalGaugeConfiguration = (DigitalGaugeConfiguration)dashboardItem.ViewSettings;
			digitalGaugeConfiguration.LoggableItem = dashboardItem.LoggableItem;
			displayConfigurationRoot = new RootElement ("Display Configuration") { new Section ("Style") { loadTemplateRoot } };
		}

		#endregion

		#region Live values

		/// <summary>
		/// Takes the live values of the polling, and the connection's changes, while the screen shows.
		/// </summary>
		void startPidUpdates ()
		{
			DorsaRioSharedDataObject.Instance.NewPIDResponseArrived += PIDMonitor_NewPIDResponseArrived;
			ScanTool.Instance.ConnectionDetailsChanged += connectionDetailsChanged;
			HandleConnectionChanged (this, EventArgs.Empty);
		}

		void stopPidUpdates ()
		{
			DorsaRioSharedDataObject.Instance.NewPIDResponseArrived -= PIDMonitor_NewPIDResponseArrived;
			ScanTool.Instance.ConnectionDetailsChanged -= connectionDetailsChanged;
		}

		/// <summary>
		/// Has the main thread handle a change of the connection (not holding up the scan tool's thread).
		/// </summary>
		void connectionDetailsChanged (object sender, ConnectionStatusDetailsEventArgs e)
		{
			BeginInvokeOnMainThread (() => HandleConnectionChanged (sender, e));
		}

		/// <summary>
		/// The monitored parameter, sent to the vehicle, whose values come under the key (its name).
		/// </summary>
		PID FindSendingPIDForKey (string key)
		{
			lock (CommManager.SyncRoot)
			{
				return CommManager.Instance.PIDsToMonitor.FirstOrDefault (pid => pid.IsSent && pid.Name == key);
			}
		}

		/// <summary>
		/// Shows the value on the active page's gauges of the parameter.
		/// </summary>
		void setGaugeValues (PID pid, double value)
		{
			if (double.IsNaN (value))
				return;
			BeginInvokeOnMainThread (() =>
			{
				DashboardPage page = activeDashboard;
				if (page == null)
					return;
				foreach (DashboardItem item in page.GetDashboardItems ().Where (item => item.LoggableItem.PID == pid && item.View != null))
					item.SetValue (value);
			});
		}

		#endregion

		#region Edit mode

		/// <summary>
		/// Whether the dashboards are in edit mode.
		/// </summary>
		public bool EnabledInEditMode
		{
			get { return DashboardManager.Instance.IsInEditMode; }
		}

		/// <summary>
		/// Turns the dashboards' edit mode on or off.
		/// </summary>
		public void SetEnabledInEditMode (bool enabled)
		{
			DashboardManager.Instance.IsInEditMode = enabled;
		}

		#endregion
	}
}
