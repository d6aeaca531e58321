using System;
using System.Linq;
using CoreGraphics;
using MonoTouch.Dialog;
using UIKit;

using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Sensors;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The page as the dashboard screen shows it: a view holding the page's panel layout of gauges. A dashboard is
	/// one page, so the page is its own dashboard.
	/// </summary>
	internal partial class DashboardPage
	{
		#region Private fields

		private readonly UIView pageView = new UIView { BackgroundColor = UIColor.Black };
		private DashboardViewController controller;
		private bool viewRequested;

		#endregion

		#region Construction

		/// <summary>
		/// The page of the dashboard file of the name (in the user's documents), not loaded yet.
		/// </summary>
		internal DashboardPage(string fileName) : base(fileName)
		{
			this.loadingLock = new object();
		}

		/// <summary>
		/// A page of the gauges of a dashboard file that ships with the app (with the gauges of the trip), to be kept
		/// in a file of that name (its name is the file's without extension).
		/// </summary>
		internal static DashboardPage DashboardPageWithTripInformationAndVDK(string vdkFileName)
		{
			DashboardPage page = new DashboardPage(vdkFileName) { Name = System.IO.Path.GetFileNameWithoutExtension(vdkFileName) };
			page.LoadFromBundle(vdkFileName);
			return page;
		}

		/// <summary>
		/// A copy of the page's gauges (loading them from its file first when the page is not loaded), of the same
		/// name and file, not recorded.
		/// </summary>
		internal DashboardPage Clone()
		{
			if (!this.isLoaded)
				this.LoadFromFile();
			DashboardPage copy = new DashboardPage(this.Filename) { Name = this.Name };
			this.CopyItemsTo(copy);
			return copy;
		}

		#endregion

		#region The page as a dashboard

		/// <summary>
		/// The dashboard the page belongs to: itself.
		/// </summary>
		internal DashboardPage ParentDashboard
		{
			get { return this; }
		}

		/// <summary>
		/// The page's id: its dashboard's.
		/// </summary>
		internal int UniquePageId
		{
			get { return this.DashboardId; }
		}

		/// <summary>
		/// The dashboard's page of the id: its one page.
		/// </summary>
		internal DashboardPage PageWithId(int pageId)
		{
			return this;
		}

		/// <summary>
		/// Where the page is among the active vehicle's pages, from 1 (0 when it is not among them).
		/// </summary>
		internal int PageNumber
		{
			get { return DashboardManager.Instance.Dashboards.IndexOf(this) + 1; }
		}

		/// <summary>
		/// Where the page is shown, from 0.
		/// </summary>
		internal int PageDisplayed
		{
			get { return this.PageNumber - 1; }
		}

		/// <summary>
		/// Whether the page is a dashboard of the user's (recorded), not one of the files made before the records.
		/// </summary>
		internal bool IsOwn
		{
			get { return this.DashboardId > 0; }
		}

		/// <summary>
		/// The dashboard screen that shows the page; its gauges' long presses and the page's edit mode go to it.
		/// </summary>
		internal DashboardViewController Controller
		{
			get { return this.controller; }
			set
			{
				this.controller = value;
				this.longClickListener = value;
				this.editModeListener = value;
			}
		}

		/// <summary>
		/// Shows the page of the index (from 0) on the page's screen.
		/// </summary>
		internal new int Page
		{
			set { this.controller?.ShowPage(value); }
		}

		/// <summary>
		/// Updates the parameters of the gauges to the definitions of the same name.
		/// </summary>
		internal void Update(System.Collections.Generic.IEnumerable<PID> definitions)
		{
			foreach (DashboardItem item in this.GetDashboardItems())
			{
				PID definition = definitions.FirstOrDefault(pid => pid.Name == item.LoggableItem.Name);
				if (definition != null)
					item.LoggableItem = new PIDLoggableItem(definition);
			}
		}

		#endregion

		#region Gauges

		internal DashboardItem[] GetDashboardItems()
		{
			lock (this.DashboardItemsSyncLock)
			{
				return this.DashboardItems.ToArray();
			}
		}

		/// <summary>
		/// The parameters the page's gauges show, each once.
		/// </summary>
		internal PID[] GetLoggablePIDs()
		{
			return this.RequiredPIDs.Where(pid => pid != null).Distinct().ToArray();
		}

		internal SensorMeasuringDevice[] GetGaugeSensors()
		{
			return this.RequiredSensors;
		}

		/// <summary>
		/// The minimum and maximum marks of the page's gauges.
		/// </summary>
		internal MinMaxIndicator MinMaxGaugeIndicator
		{
			get { return new MinMaxIndicator(this); }
		}

		/// <summary>
		/// The page's view; the first call has its gauges laid out on it (in the background).
		/// </summary>
		internal UIView CreatePageUIView()
		{
			if (!this.viewRequested)
			{
				this.viewRequested = true;
				this.LoadInBackgroundThenInflate(new CGRect(0, 0, UIScreen.MainScreen.Bounds.Width, DashboardViewController.PageFrameHeight));
			}
			return this.pageView;
		}

		/// <summary>
		/// The section of the page's gauges, one row each (name and kind); with touchable rows, a dashboard root
		/// element reports a touch on a row as a touch on that gauge's location.
		/// </summary>
		internal Section CreateSectionAndElements(bool touchable)
		{
			Section section = new Section(this.Name);
			foreach (DashboardItem item in this.GetDashboardItems())
			{
				string caption = item.LoggableItem.Name;
				string kind = item.DashboardItemType.ToString();
				section.Add(touchable ? new DashboardRootElement.GaugeElement(caption, kind, item.Location) : new StyledStringElement(caption, kind));
			}
			return section;
		}

		#endregion

		#region The page's view

		private void AddSubview(UIView view)
		{
			this.pageView.AddSubview(view);
		}

		private CGRect Frame
		{
			get { return this.pageView.Frame; }
			set { this.pageView.Frame = value; }
		}

		private bool Opaque
		{
			get { return this.pageView.Opaque; }
		}

		private void BeginInvokeOnMainThread(Action action)
		{
			this.pageView.BeginInvokeOnMainThread(action);
		}

		#endregion

		/// <summary>
		/// The minimum and maximum marks of a page's gauges.
		/// </summary>
		internal sealed class MinMaxIndicator
		{
			private readonly DashboardPage page;

			internal MinMaxIndicator(DashboardPage page)
			{
				this.page = page;
			}

			/// <summary>
			/// Starts the marks of the page's dials anew.
			/// </summary>
			internal void removeAllValues()
			{
				foreach (RadialGaugeView view in this.page.GetDashboardItems().Select(item => item.View).OfType<RadialGaugeView>())
					view.ResetMinMax();
			}
		}
	}
}
