/*
 * Shows dashboard pages side by side in a horizontally paging scroll view and keeps the
 * communication layer's monitored PIDs and sensors matched to the page in view. It also runs a
 * background loop that asks for a redraw about ten times a second, and offers menus and
 * MonoTouch.Dialog screens for editing gauges and dashboards. ViewWillAppear lays out the pages,
 * ViewDidAppear starts PID updates and the drawing loop, and ViewWillDisappear stops both.
 * Scrolling to another page makes it the active page, which rewrites the monitored PID and sensor
 * lists under CommManager.SyncRoot. activeDashboard and the stop flag are shared between the main
 * thread and the drawing thread.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using System.Threading;
using MonoTouch.Dialog;

using Foundation;
using UIKit;

using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Sensors;

using System.Linq;


namespace WelmeBex.Mobile.Applications
{
	public partial class DashboardViewController : UIViewController, IReadPIDs, IReadSensors, IEditModeListener, IOnLongClickListener, IShowContentsButton
	{		
		#region Private Fields
		/// <summary>
		/// Holds the one drawing loop this controller starts; startDrawingThread replaces it with a
		/// fresh thread each time.
		/// </summary>
		Thread gaugeDrawingThread = null;
		/// <summary>
		/// Volatile so the background loop sees a write made on the main thread; the loop checks it
		/// once per pass, so it exits only after its current pass and 100 ms sleep.
		/// </summary>
		volatile bool stopDrawingThread;
		volatile bool pauseDrawingThread;

		/// <summary>
		/// Volatile because the drawing thread reads it on every pass while the main thread swaps
		/// it when the user scrolls to another page.
		/// </summary>
		volatile DashboardPage activeDashboard;

		UIBarButtonItem menuButton;

		UIScrollView scrollView;
		UIPageControl pageControl;

		/// <summary>
		/// Height given to blank placeholder pages and to each page view's frame in layoutPages.
		/// </summary>
		public static readonly float PageFrameHeight;		
		UIColor defaultNavigationBarBarTintColor;
		UIColor defaultNavigationBarTintColor;

		ProgressHandle loadingProgressBar;

		UIView reconnectOverlayView;

		/// <summary>
		/// True only between WillRotate and DidRotate.
		/// </summary>
		bool isRotating = false;
		/// <summary>
		/// Tracks whether toggleHud last hid the navigation bar.
		/// </summary>
		bool hudOn = false;

		/// <summary>
		/// True from ViewDidAppear until ViewWillDisappear; the foreground handler restarts drawing
		/// only while this is set.
		/// </summary>
		bool isDashboardViewActive = false;

		int lastConnectionId = -1;

		#endregion

		#region Constructors
		public DashboardViewController ()
		{						
		}
		#endregion

		#region Dispose/Memory Methods
		public override void DidReceiveMemoryWarning ()
		{
			base.DidReceiveMemoryWarning ();
		}
		#endregion			
			
		#region Basic View Control Overrides

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			createScrollViewAndPageControl();

			// Returning null means no subview is zoomable, so a pinch does not scale the pages.
			scrollView.ViewForZoomingInScrollView = delegate { return null; };
			
			scrollView.Scrolled += HandleScrolled;

			menuButton = new UIBarButtonItem("Menu", UIBarButtonItemStyle.Plain, HandleMenuButtonClicked);
			
			NavigationItem.RightBarButtonItem = menuButton;
						
						
			// Rebuilds every page when the settings screen closes so changed settings show on the
			// gauges.
			SettingsManager.SettingsScreenClosed += ((object ss, EventArgs ee) => layoutPages (DashboardManager.Instance.Dashboards));
			
			// Dashboard changes can come from any thread, so the handler marshals the relayout
			// onto the main thread.
			DashboardManager.Instance.DashboardsChanged += HandleDashboardsChanged;
			
		}
				
		public override void WillRotate (UIInterfaceOrientation toInterfaceOrientation, double duration)
		{
			base.WillRotate (toInterfaceOrientation, duration);
			isRotating = true;
		}
		
		public override void DidRotate (UIInterfaceOrientation fromInterfaceOrientation)
		{
			base.DidRotate (fromInterfaceOrientation);
			
			isRotating = false;
		}

		public override void ViewWillAppear (bool animated)
		{
			base.ViewWillAppear (animated);
			// Relaid on every appearance so that changes made on pushed or presented screens are
			// shown when the user returns.
			layoutPages (DashboardManager.Instance.Dashboards);
		}
		
		public override void ViewDidAppear (bool animated)
		{
			base.ViewDidAppear (animated);

			isDashboardViewActive = true;
			// The drawing loop is started only when a page is active, because each pass calls
			// activeDashboard.GetDashboardItems.
			startPidUpdates();
			
			if (activeDashboard != null)
				startDrawingThread ();

			// Would only apply to the very first time the app launches, since DashboardsChanged will never occur if the Dashboard
			// Manager is already loaded.  We can see if it's already loaded by checking if there are dashboards.
			if (DashboardManager.Instance.DashboardCount > 0)
				warnToLoadDefaultDashboardsIfNoDashboards (DashboardManager.Instance.Dashboards);
		}


		/// <summary>
		/// Offers the defaults only when the list is empty and the user has not turned the warning
		/// off; "Yes" goes on to promptLoadDefaultDashboards, which asks a second time before
		/// deleting anything.
		/// </summary>
		void warnToLoadDefaultDashboardsIfNoDashboards (IList<DashboardPage> dashboardPages)
		{
			if (dashboardPages.Count == 0 && Preferences.Current.DisplayAlertMessageWarningNoDashboards)
			{
				DefaultPromptDialog dialog = new DefaultPromptDialog ("No dashboards currently exist.\nWould you like to load a few default dashboards?", "Yes", yesAction : promptLoadDefaultDashboards, noButtonText : "No");
				dialog.Show ();
			}
		}

		/// <summary>
		/// Stopping here pairs with the starts in ViewDidAppear, so PID reading and redraws run
		/// only while the dashboard is on screen.
		/// </summary>
		public override void ViewWillDisappear (bool animated)
		{
			base.ViewWillDisappear (animated);
			isDashboardViewActive = false;
			stopPidUpdates();
			// Only raises the stop flag; the thread finishes its current pass and sleep before it
			// ends.
			killDrawingThread ();
		}


		#endregion

		#region Misc Methods
		public override void ViewWillLayoutSubviews ()
		{
			base.ViewWillLayoutSubviews ();


		}
				
		/// <summary>
		/// Scrolls to the page the dot control points at; x is page index times page width, e.g.
		/// page 2 with 320-point bounds gives x = 640.
		/// </summary>
		void PageControl_ValueChanged (object sender, EventArgs e)
		{            
			CGRect bounds = scrollView.Bounds;
			bounds.X = (float)pageControl.CurrentPage * bounds.Size.Width;
			
			// Animates only when the index is within the scroll view's subview count; past that it
			// jumps without animation.
			scrollView.ScrollRectToVisible (bounds, (pageControl.CurrentPage > (scrollView.Subviews.Length - 1)) ? false : true);
			
		}

		/// <summary>
		/// Flips navigation bar visibility with animation and records the new state in hudOn.
		/// </summary>
		private void toggleHud ()
		{
			if (hudOn)
			{
				NavigationController.SetNavigationBarHidden (false, true);
				hudOn = false;
			}
			else
			{
				NavigationController.SetNavigationBarHidden (true, true);
				hudOn = true;
			}
		}

		
		/// <summary>
		/// Clears the scroll view so layoutPages can rebuild all pages from scratch.
		/// </summary>
		private void removeAllPagesFromScrollView ()
		{
			foreach (UIView subView in scrollView.Subviews)
			{
				subView.RemoveFromSuperview ();
			}
		}

		/// <summary>
		/// Places each page at x = (PageNumber - 1) * width, e.g. page 3 with 320-point bounds
		/// lands at x = 640. Pages with no items get a black placeholder and nothing else. Other
		/// pages get this controller, register edit-mode listeners for their items, and, for the
		/// first page in the list only, add their PIDs to monitoring. Passing clearExistingViews =
		/// false appends to the existing subviews.
		/// </summary>
		private void layoutPages (IList<DashboardPage> pages, bool clearExistingViews = true)
		{
			if (clearExistingViews)
				removeAllPagesFromScrollView();

			foreach (DashboardPage page in pages)
			{
				if (page.GetDashboardItems().Length == 0)
				{
					// Placeholder keeps the page slot occupied so later pages keep their
					// horizontal positions and the page math in HandleScrolled still lines up.
					UIView blankView = new UIView(new CGRect((float)(0f + (page.PageNumber - 1) * scrollView.Bounds.Width), 0f, scrollView.Bounds.Width, PageFrameHeight));
					blankView.BackgroundColor = UIColor.Black;

					scrollView.AddSubview (blankView);
					continue;
				}
				
				// The page needs the controller before CreatePageUIView builds its view.
				page.Controller = this;
				UIView pageView = page.CreatePageUIView();
				// Only the height of this frame survives; the next assignment replaces the
				// position and keeps this height.
				pageView.Frame = new CGRect(page.PageNumber - 1f, 0f, scrollView.Bounds.Width, PageFrameHeight);
				float xPosInView = (float)((page.PageNumber - 1) * scrollView.Bounds.Width);

				pageView.Frame = new CGRect (xPosInView, 0, scrollView.Bounds.Width, pageView.Frame.Height);

				scrollView.AddSubview(pageView);

				foreach (DashboardItem gauge in page.GetDashboardItems())
				{
					if (gauge is IEditModeListener)
						DashboardManager.Instance.AddEditModeListener (gauge as IEditModeListener);

					// Only the first page's PIDs are added here; other pages have their PIDs added
					// when they become active through reconfigureReadersForDashboardChanges.
					if ((gauge.LoggableItem != null) && (gauge.LoggableItem.PID != null) && (pages.IndexOf(page) == 0))
					    CommManager.Instance.AddPidToMonitor(gauge.LoggableItem.PID);
				}
			}
			
			// Called after every page is added so controls sized from the page count see the final
			// set.
			layoutControls();
		}

		/// <summary>
		/// If a previous loop is still running it is told to stop, then a new thread is created and
		/// the flag is cleared before Start so the new loop enters its while condition.
		/// </summary>
		private void startDrawingThread ()
		{			
			if (gaugeDrawingThread != null && gaugeDrawingThread.IsAlive)
				killDrawingThread ();
							
			this.gaugeDrawingThread = new Thread (drawingThreadRun);
			
			this.stopDrawingThread = false;
			
			this.gaugeDrawingThread.Start ();
		}

		
		private void killDrawingThread ()
		{

			this.stopDrawingThread = true;
		}

		
		/// <summary>
		/// Each pass unions the screen bounds with every item's view frame, e.g. a 320x480 screen
		/// plus a gauge at (0,500,320,200) gives (0,0,320,700). It then invalidates that rect and
		/// sleeps 100 ms, giving roughly ten redraws a second until stopDrawingThread is set.
		/// </summary>
		private void drawingThreadRun ()
		{
			while (stopDrawingThread == false)
			{
				DashboardItem[] dashboardItems = activeDashboard.GetDashboardItems();

				CGRect fullRect = new CGRect (new CGPoint (0, 0), UIScreen.MainScreen.Bounds.Size);

				foreach (DashboardItem dashboardItem in dashboardItems)
				{
					fullRect = CGRect.Union(fullRect, dashboardItem.View.Frame);
				}

				// Display invalidation is marshalled to the main thread; fullRect is a new local
				// on each pass, so each closure captures its own rect.
				InvokeOnMainThread (() => { View.SetNeedsDisplayInRect(fullRect); });

				Thread.Sleep (TimeSpan.FromSeconds (.1));
			}
						
		}
		
		/// <summary>
		/// Setting the page first matters because the reconfiguration reads activeDashboard to
		/// decide what to monitor.
		/// </summary>
		private void setActiveDashboardPage (DashboardPage dashboardPage)
		{
			activeDashboard = dashboardPage;
			reconfigureReadersForDashboardChanges();
		}
		
		/// <summary>
		/// Diffs by PID name under CommManager.SyncRoot so other code holding that lock cannot see
		/// a half-updated list. For example, if the page needs {RPM, Speed} and {Speed, Coolant}
		/// are monitored, RPM is added, Coolant is removed and Speed is left alone. Removals and
		/// additions are collected first and applied after both scans, so PIDsToMonitor is not
		/// changed while it is being enumerated.
		/// </summary>
		private void reconfigureReadersForDashboardChanges ()
		{			
			lock (CommManager.SyncRoot)
			{
				PID[] requiredPidsForActivePage = activeDashboard.GetLoggablePIDs();
								

				List<PID> unnecessaryPids = new List<PID>();
				List<PID> newlyNeededPids = new List<PID>();

				foreach (PID pid in requiredPidsForActivePage)
				{
					// Matched by Name rather than by reference, so a different PID instance with
					// the same name counts as already monitored.
					PID reducedPid = CommManager.Instance.PIDsToMonitor.LastOrDefault(p => p.Name == pid.Name);

					if (reducedPid == null)
						newlyNeededPids.Add(pid);
				}
				
				foreach (var pid in CommManager.Instance.PIDsToMonitor)
				{
					PID requiredPid = requiredPidsForActivePage.LastOrDefault(p => p.Name == pid.Name);

					if (requiredPid == null)
						unnecessaryPids.Add(pid);
				}
						
				foreach (PID unnecessaryPid in unnecessaryPids)
					CommManager.Instance.RemovePIDToMonitor(unnecessaryPid);

				foreach (PID newlyNeededPid in newlyNeededPids)
					CommManager.Instance.AddPidToMonitor(newlyNeededPid);
								
				SensorMeasuringDevice[] sensorsForActivePage = activeDashboard.GetGaugeSensors();

				// Iterates a ToArray snapshot because RemoveSensorToMonitor changes
				// SensorsToMonitor inside this loop; sensors are compared with Contains, that is
				// by equality, not by name.
				foreach (SensorMeasuringDevice sensor in CommManager.Instance.SensorsToMonitor.ToArray())
				{
					if (!sensorsForActivePage.Contains(sensor))
						CommManager.Instance.RemoveSensorToMonitor (sensor);
				}

				foreach (SensorMeasuringDevice sensor in sensorsForActivePage)
				{
					if (!CommManager.Instance.SensorsToMonitor.Contains(sensor))
						CommManager.Instance.AddSensorToMonitor(sensor);
				}
			}
		}

		/// <summary>
		/// Builds the overlay once, as a dimmed background image at 40% alpha with a "Disconnected"
		/// label, and reuses it afterwards; only the AddSubview runs through InvokeOnMainThread.
		/// </summary>
		private void showReconnectOverlay ()
		{
			if (reconnectOverlayView == null)
			{
				reconnectOverlayView = new UIView(new CGRect(new CGPoint(0,0),UIScreen.MainScreen.Bounds.Size));

				UIImageView dietFailureBackground = new UIImageView (new CGRect (new CGPoint (0, 0), reconnectOverlayView.Bounds.Size));
				dietFailureBackground.Image = UIImage.FromBundle ("Diet_Failure");
				dietFailureBackground.Alpha = .4f;
				
				UILabel disconnectedLabel = new UILabel(new CGRect(UIHelper.StandardLeftMarginLengthFromFrame(reconnectOverlayView.Frame), 10, 260, 40));
				disconnectedLabel.BackgroundColor = UIColor.Black;
				disconnectedLabel.TextColor = UIColor.White;
				disconnectedLabel.TextAlignment = UITextAlignment.Center;
				disconnectedLabel.Text = "Disconnected";

				reconnectOverlayView.AddSubview (dietFailureBackground);
				reconnectOverlayView.AddSubview(disconnectedLabel);

			}

			InvokeOnMainThread(delegate {					
	       	     View.AddSubview(reconnectOverlayView);
			});
		}		

		/// <summary>
		/// Does nothing if the overlay was never built, since there is then nothing on screen to
		/// remove.
		/// </summary>
		private void hideReconnectOverlay ()
		{		
			if (reconnectOverlayView != null)
			{				
				InvokeOnMainThread (delegate { 
					reconnectOverlayView.RemoveFromSuperview();		
				});
			}
		}
		#endregion

		#region Gauge Editing

		/// <summary>
		/// Returns early when no dashboards exist; otherwise it needs activeDashboard to be set and
		/// clears only that page's min/max indicator values.
		/// </summary>
		void resetAllDashboardMinMaxGaugeIndicators ()
		{
			if (DashboardManager.Instance.DashboardCount == 0)
				return;

			activeDashboard.MinMaxGaugeIndicator.removeAllValues();
		}

		/// <summary>
		/// Titles the sheet with the gauge view's class name, e.g. "Edit RadialGaugeView"; buttons
		/// 0–2 map to the three editors and index 3 is Cancel, which the Clicked handler ignores.
		/// </summary>
		void ShowGaugeEditor (DashboardItem dashboardItem, DashboardPage dashboardPage)
		{
			UIActionSheet optionSheet = new UIActionSheet("Edit " + dashboardItem.View.GetType().Name);
			
			optionSheet.AddButton("Configuration");
			optionSheet.AddButton("Location");
			optionSheet.AddButton("Replace Gauge");
			optionSheet.AddButton("Cancel");
			
			optionSheet.CancelButtonIndex = 3;
			
			optionSheet.Clicked += (sender, e) => {
				
				if (e.ButtonIndex == 0)
					ShowGaugeConfigurationEditor (dashboardItem, dashboardPage);
				else if (e.ButtonIndex == 1)
					ShowGaugeLocationEditor (dashboardItem, dashboardPage);
				else if (e.ButtonIndex == 2)
					replaceGaugeType (dashboardItem, dashboardPage);
			};

			optionSheet.ShowInView (this.View);
		}

		/// <summary>
		/// Handles radial and digital gauge views separately; any other view type opens nothing. In
		/// both branches the Done and Cancel buttons only pop the screen, and the ViewDisappearing
		/// handler copies the edited values back and calls ChangeDashboardItemGauge whichever
		/// button was tapped.
		/// </summary>
		void ShowGaugeConfigurationEditor (DashboardItem dashboardItem, DashboardPage dashboardPage)
		{
			if (dashboardItem.View is RadialGaugeView)
			{
				LoggableItemTableHelper loggableItemHelper;

				RootElement displayConfigurationRoot = new RootElement("Display Configuration");
				RadialGaugeConfiguration radialGaugeConfiguration;
				EntryElement minText;
				EntryElement maxText;
				RadioGroup multiplierRadioGroup;
				RadioGroup numDecimalsRadioGroup;


				this.setupRadialGaugeDisplayConfigurationScreen(dashboardItem, displayConfigurationRoot, out radialGaugeConfiguration, out minText, out maxText, out multiplierRadioGroup, out numDecimalsRadioGroup);

				loggableItemHelper = new LoggableItemTableHelper(CommManager.Instance.ReadOptions.ConnectionProfile.ProfileId, radialGaugeConfiguration.LoggableItem);

				// Inserted at index 0 so the sensor/PID picker sits above the sections the setup
				// method already added.
				displayConfigurationRoot.Insert(0, new Section("Display")
				     {
						new RootElement("Selected Sensor or PID", loggableItemHelper.LoggableItemSectionCreator ()){
							loggableItemHelper.SelectableLoggableItemsSections()
						}
				     });

				DialogViewController displayConfigurationScreen = new DialogViewController(displayConfigurationRoot, true);

				displayConfigurationScreen.ViewDisappearing += delegate(object sender, EventArgs e) 
				{					
					// Keeps the gauge's current item when nothing new was picked.
					if (loggableItemHelper.DataItem != null)
					{						
						radialGaugeConfiguration.LoggableItem = loggableItemHelper.DataItem as LoggableItem;
					}

					GaugeConfiguration gaugeConfiguration;

					if (dashboardItem.View is RadialGaugeView)
					{
						if (radialGaugeConfiguration.LoggableItem != null)
							radialGaugeConfiguration.Title1 = radialGaugeConfiguration.LoggableItem.Name;

						// FetchValue pulls the text still being edited in the entry cells, so
						// values typed just before leaving are kept.
						radialGaugeConfiguration.MinimumValue = minText.FetchValue ();
						radialGaugeConfiguration.MaximumValue = maxText.FetchValue ();
						// The radio index is used as a power of ten: row 0 "1x" gives 1 and row 2
						// "100x" gives 100.
						radialGaugeConfiguration.Multiplier = Math.Pow (10, multiplierRadioGroup.Selected);
						// Stores the radio row index itself, where row 0 is "Automatic"; the row
						// labelled "2" is index 3.
						radialGaugeConfiguration.NumberOfDecimals = numDecimalsRadioGroup.Selected;
					

						gaugeConfiguration = radialGaugeConfiguration;
					}
					else
					{
						gaugeConfiguration = dashboardItem.ViewSettings.Clone();

						if (loggableItemHelper.DataItem != null)
							gaugeConfiguration.Title1 = (loggableItemHelper.DataItem as LoggableItem).Name;
						else
							gaugeConfiguration.Title1 = "";
					}

					DashboardManager.Instance.ChangeDashboardItemGauge(dashboardItem, gaugeConfiguration, dashboardPage);					
				};
			
				displayConfigurationScreen.NavigationItem.RightBarButtonItem = new UIBarButtonItem (UIBarButtonSystemItem.Done, delegate { NavigationController.PopViewController (true); });
				displayConfigurationScreen.NavigationItem.LeftBarButtonItem = new UIBarButtonItem (UIBarButtonSystemItem.Cancel, delegate { NavigationController.PopViewController (true); });
				displayConfigurationScreen.NavigationItem.Title = "Configure Gauge";
				displayConfigurationScreen.NavigationItem.Prompt = "*To configure this gauge's range, uncheck Preferred Units";
				
				NavigationController.PushViewController (displayConfigurationScreen, true);
			}
			else if (dashboardItem.View is DigitalGaugeView)
			{
				LoggableItemTableHelper loggableItemHelper;

				RootElement displayConfigurationRoot;
				DigitalGaugeConfiguration digitalGaugeConfiguration;

				// Starts on the first built-in template; the ViewDisappearing handler treats
				// Selected == -1 as nothing chosen.
				RadioGroup loadTemplateGroup = new RadioGroup ("Templates", 0);

				Section builtInSection = new Section ("Built In");
				IList<SGaugeTemplate> builtInTemplates;

				IList<SGaugeTemplate> userTemplates = new List<SGaugeTemplate>();

				RootElement loadTemplateRoot = new RootElement ("Select Preloaded Style", loadTemplateGroup);

				this.setupDigitalGaugeStyleSelectionScreen (loadTemplateGroup, builtInSection, loadTemplateRoot, out builtInTemplates, out userTemplates);

				DialogViewController loadTemplateScreen = new DialogViewController (loadTemplateRoot, true);

				// Built-in templates take the first indexes and user templates follow, e.g. with 4
				// built-ins, index 5 picks userTemplates[1]; setupDigitalGaugeStyleSelectionScreen
				// lists only built-ins, so indexes stay below the built-in count.
				loadTemplateScreen.ViewDisappearing += (ss, ee) =>
				{
					if (loadTemplateGroup.Selected == -1)
						return;

					if (loadTemplateGroup.Selected < builtInTemplates.Count)
						dashboardItem.View.Template = builtInTemplates[loadTemplateGroup.Selected];
					else
						dashboardItem.View.Template = userTemplates[loadTemplateGroup.Selected - builtInTemplates.Count];
				};
				
				setupDigitalGaugeDisplayConfigurationScreen (dashboardItem, out displayConfigurationRoot, out digitalGaugeConfiguration, loadTemplateRoot);

				loggableItemHelper = new LoggableItemTableHelper(CommManager.Instance.ReadOptions.ConnectionProfile.ProfileId, digitalGaugeConfiguration.LoggableItem);
				
				DialogViewController displayConfigurationScreen = new DialogViewController (displayConfigurationRoot, true);
				
				displayConfigurationScreen.ViewDisappearing += delegate(object sender, EventArgs e) 
				{					
					if (loggableItemHelper.DataItem != null)
					{
						digitalGaugeConfiguration.LoggableItem = loggableItemHelper.DataItem as LoggableItem;
					}

					GaugeConfiguration gaugeConfiguration;
					if (dashboardItem.View is DigitalGaugeView)
					{
						if (digitalGaugeConfiguration.LoggableItem != null)
							digitalGaugeConfiguration.Title1 = digitalGaugeConfiguration.LoggableItem.Name;
						
						gaugeConfiguration = digitalGaugeConfiguration;
					}
					else
					{
						gaugeConfiguration = dashboardItem.ViewSettings.Clone();
						if (loggableItemHelper.DataItem != null)
							gaugeConfiguration.Title1 = (loggableItemHelper.DataItem as LoggableItem).Name;
						else
							gaugeConfiguration.Title1 = "";
					}
					
					DashboardManager.Instance.ChangeDashboardItemGauge(dashboardItem, gaugeConfiguration, dashboardPage);
				};
				
				displayConfigurationScreen.NavigationItem.RightBarButtonItem = new UIBarButtonItem (UIBarButtonSystemItem.Done, delegate { NavigationController.PopViewController (true); });
				displayConfigurationScreen.NavigationItem.LeftBarButtonItem = new UIBarButtonItem (UIBarButtonSystemItem.Cancel, delegate { NavigationController.PopViewController (true); });
				displayConfigurationScreen.NavigationItem.Title = "Configure Gauge";
				displayConfigurationScreen.NavigationItem.Prompt = "*To configure this gauge's range, uncheck Preferred Units";
				
				NavigationController.PushViewController (displayConfigurationScreen, true);
			}
		}

		/// <summary>
		/// Lets the user choose the gauge type and a sensor or PID, preselecting the type that
		/// matches the current configuration. On disappear a new configuration is built only if an
		/// item was picked: row 0 gives a radial gauge and any other row a digital one.
		/// </summary>
		void ShowGaugeLocationEditor (DashboardItem dashboardItem, DashboardPage dashboardPage)
		{
			LoggableItemTableHelper loggableItemHelper;

			RootElement displayConfigurationRoot = new RootElement("Display Configuration");
			GaugeConfiguration gaugeConfiguration = dashboardItem.ViewSettings;
			
			Section sensorsAndPids = new Section("Add Display");
			
			RadioGroup gaugeTypeRadioGroup = new RadioGroup ("GaugeType", (int)(gaugeConfiguration is RadialGaugeConfiguration ? DashboardItemType.RadialGauge : DashboardItemType.DigitalGauge));			
			
			loggableItemHelper = new LoggableItemTableHelper (CommManager.Instance.ReadOptions.ConnectionProfile.ProfileId, true);
			sensorsAndPids.AddAll (loggableItemHelper.SelectableLoggableItemsSections ());

			displayConfigurationRoot.Add (new Section(){
				new RootElement("Gauge Type", gaugeTypeRadioGroup) {
					
					new Section() {
						new RadioElement("Radial"),
						new RadioElement("Digital"),
					}					
				}
			});
			displayConfigurationRoot.Add (sensorsAndPids);
			
			DialogViewController displayConfigurationScreen = new DialogViewController (displayConfigurationRoot, true);
			
			displayConfigurationScreen.ViewDisappearing += delegate
			{

				GaugeConfiguration newGaugeConfiguration;

				if (loggableItemHelper.DataItem != null)
				{
					if (gaugeTypeRadioGroup.Selected == 0)
						newGaugeConfiguration = new RadialGaugeConfiguration();
					else
						newGaugeConfiguration = new DigitalGaugeConfiguration();

					newGaugeConfiguration.LoggableItem = loggableItemHelper.DataItem as LoggableItem;
					DashboardManager.Instance.ChangeDashboardItemGauge(dashboardItem, newGaugeConfiguration, dashboardPage);
				}
				
			};
			
			
			displayConfigurationScreen.NavigationItem.RightBarButtonItem = new UIBarButtonItem (UIBarButtonSystemItem.Done, delegate { NavigationController.PopViewController (true); });
			displayConfigurationScreen.NavigationItem.LeftBarButtonItem = new UIBarButtonItem (UIBarButtonSystemItem.Cancel, delegate { NavigationController.PopViewController (true); });
			displayConfigurationScreen.NavigationItem.Title = "Configure Gauge";
			
			NavigationController.PushViewController (displayConfigurationScreen, true);
		}

		/// <summary>
		/// Lists the current gauge type as a plain row followed by the selectable sensors and PIDs;
		/// the radio group's starting value comes from whether the current configuration is radial
		/// (0) or digital (1).
		/// </summary>
		void replaceGaugeType (DashboardItem dashboardItem, DashboardPage dashboardPage)
		{
			LoggableItemTableHelper loggableItemHelper;

			RootElement displayConfigurationRoot = new RootElement("Display Configuration");
			
			Section sensorsAndPids = new Section("Gauge Type");
			GaugeConfiguration gaugeConfiguration = dashboardItem.ViewSettings;
			
			RadioGroup radioGroup;
			
			if (gaugeConfiguration is RadialGaugeConfiguration)
			{
				radioGroup = new RadioGroup ("GaugeType", 0);				
				sensorsAndPids.Add (new StyledStringElement ("Radial"));
			}
			else
			{
				radioGroup = new RadioGroup ("GaugeType", 1);
				sensorsAndPids.Add (new StyledStringElement ("Digital"));
			}
			
			loggableItemHelper = new LoggableItemTableHelper (CommManager.Instance.ReadOptions.ConnectionProfile.ProfileId, true);
			sensorsAndPids.AddAll (loggableItemHelper.SelectableLoggableItemsSections ());			

			displayConfigurationRoot.Add (sensorsAndPids);
			
			DialogViewController displayConfigurationScreen = new DialogViewController (displayConfigurationRoot, true);
			
			displayConfigurationScreen.ViewDisappearing += delegate
			{
				// As in the location editor, a replacement is only built when a sensor or PID was
				// picked; closing the screen without a pick leaves the gauge unchanged.
				if (loggableItemHelper.DataItem == null)
					return;

				GaugeConfiguration newGaugeConfiguration;
				if (radioGroup.Selected == 0)
					newGaugeConfiguration = new RadialGaugeConfiguration();
				else
					newGaugeConfiguration = new DigitalGaugeConfiguration();
								
				newGaugeConfiguration.LoggableItem = loggableItemHelper.DataItem as LoggableItem;
				DashboardManager.Instance.ChangeDashboardItemGauge(dashboardItem, newGaugeConfiguration, dashboardPage);
			};
			
			displayConfigurationScreen.NavigationItem.RightBarButtonItem = new UIBarButtonItem (UIBarButtonSystemItem.Done, delegate { NavigationController.PopViewController (true); });
			displayConfigurationScreen.NavigationItem.LeftBarButtonItem = new UIBarButtonItem (UIBarButtonSystemItem.Cancel, delegate { NavigationController.PopViewController (true); });
			displayConfigurationScreen.NavigationItem.Title = "Replace Gauge";
			
			NavigationController.PushViewController (displayConfigurationScreen, true);
		}
		#endregion		

		/// <summary>
		/// Going to the background stops the drawing loop. Coming back restarts it only if the
		/// dashboard is on screen with an active page, then redoes the PID and sensor diff so
		/// monitoring matches that page again.
		/// </summary>
		private void UIHelper_IsInForegroundValueChanged (object sender, BoolChangedEventArgs e)
		{
			if (e.NewValue == false)
			{
				this.pauseDrawingThread = true;
				this.killDrawingThread ();
			}
            else
            {
                if (isDashboardViewActive && activeDashboard != null)
                {
                    this.pauseDrawingThread = false;
                    this.startDrawingThread ();                        
                    this.reconfigureReadersForDashboardChanges();
                }
            }
			
		}
		#region Action Button
		/// <summary>
		/// Popover-style devices get a toolbar of five buttons inside a popover; others get an
		/// action sheet with the same five actions plus Cancel. The rect (2,0,41,27) is converted
		/// from navigation-bar coordinates and used as the anchor for either presentation.
		/// </summary>
		void HandleMenuButtonClicked (object sender, EventArgs e)
		{
			// default title to "custom action"
			string title = "Custom Action";
			CGRect menuButtonFrame = View.ConvertRectFromView (new CGRect (2, 0, 41, 27), NavigationController.NavigationBar);
						
			if (IsInEditMode)
				title = "Edit";

			if (RequiresPopOver) {
				UIToolbar themeBar = new UIToolbar(new CGRect(0,0,400,350));

				var manageDashboardsButton = UIHelper.CreateToolBarButton (UIHelper.StandardLeftMarginLengthFromFrame (themeBar.Frame), 10, 195, ButtonTitles.ManageDashboards, manageDashboards);
				var editDashboardButton = UIHelper.CreateToolBarButton (UIHelper.StandardLeftMarginLengthFromFrame (themeBar.Frame), 60, 150, "Current Displays", editDashboardSettings);
				var calibrateDialAndGaugesButton = UIHelper.CreateToolBarButton (UIHelper.StandardLeftMarginLengthFromFrame (themeBar.Frame), 115, 290, "Calibrate Device (Dial/Gauges)", calibrateDeviceSensors);
				var addDialogButton = UIHelper.CreateToolBarButton (UIHelper.StandardLeftMarginLengthFromFrame (themeBar.Frame), 170, 145, "Add Display", addNewDisplay);
				var deleteCurrentPageButton = UIHelper.CreateToolBarButton (UIHelper.StandardLeftMarginLengthFromFrame (themeBar.Frame), 225, 135, "Delete Current Page", promptRemoveActiveDashboard);

				themeBar.AddSubviews (manageDashboardsButton, editDashboardButton, calibrateDialAndGaugesButton, addDialogButton, deleteCurrentPageButton);

				UiCustomPopOverViewController themePopOver = new UiCustomPopOverViewController (themeBar);
				// Width is the left margin plus 300 points; height allows five buttons with 10
				// points of spacing each, e.g. 40-point buttons give 250.
				themePopOver.PopoverContentSize = new CGSize(UIHelper.StandardLeftMarginLengthFromFrame(ParentViewController.View.Frame) + 300, (manageDashboardsButton.Frame.Height + 10) * 5);

				popOver = new UIPopoverController (themePopOver);
				popOver.PresentFromRect (menuButtonFrame, NavigationController.NavigationBar, UIPopoverArrowDirection.Down, true);		
			}
			else
			{
				UIActionSheet actionSheet = new UIActionSheet (title);

				actionSheet.AddButton (ButtonTitles.ManageDashboards);
				actionSheet.AddButton ("Current Displays");
				actionSheet.AddButton ("Calibrate Device (Dial/Gauges)");
				actionSheet.AddButton ("Add Display");
				actionSheet.AddButton ("Delete Current Page");
				actionSheet.AddButton (ButtonTitles.Cancel);
				
				// Index 5 is Cancel, so none of the branches below handle it.
				actionSheet.CancelButtonIndex = 5;

				actionSheet.Clicked += (s, a) => 
				{
					actionSheet.Dispose ();

					if (a.ButtonIndex == 0)
						manageDashboards ();
					else if (a.ButtonIndex == 1)
						editDashboardSettings ();
					else if (a.ButtonIndex == 2)
						calibrateDeviceSensors ();
					else if (a.ButtonIndex == 3)
						addNewDisplay ();
					else if (a.ButtonIndex == 4)
						promptRemoveActiveDashboard();

					actionSheet = null;
					GC.Collect();
				};

				actionSheet.ShowFrom (menuButtonFrame, this.NavigationController.NavigationBar, true);
			}
		}
		#endregion

		#region Dashboard/Page Housekeeping Methods
		/// <summary>
		/// The new dashboard's id only arrives in the callback, so activation happens there; with
		/// addDisplayAfterDashboardIsAdded a page is also added and both ids are activated.
		/// </summary>
		void addEmptyDashboard (bool addDisplayAfterDashboardIsAdded)
		{
			DashboardManager.Instance.AddEmptyDashboard (delegate(int newDashboardId)
            {
                if (addDisplayAfterDashboardIsAdded)
                    DashboardManager.Instance.AddEmptyDashboardPageToDashboardWithId (newDashboardId, delegate(int newDashboardPageId) { setActiveDashboardIdAndPage (newDashboardId, newDashboardPageId); });
                else
                    setActiveDashboardIdAndPage (newDashboardId);
            });
		}

		/// <summary>
		/// A page needs a parent dashboard, so when none exist one is created first together with
		/// its page.
		/// </summary>
		void addNewDisplay ()
		{
			if (DashboardManager.Instance.DashboardCount == 0)
			{
				addEmptyDashboard(true);
			}
			else
			{
                addNewDisplayNoDashboardCheck ();
			}
		}

        /// <summary>
        /// Adds a page to the dashboard saved as active, then in the callback activates the page,
        /// which also rewires monitoring, saves the id pair to preferences and rebuilds the layout.
        /// </summary>
        void addNewDisplayNoDashboardCheck ()
        {
            DashboardManager.Instance.AddEmptyDashboardPageToDashboardWithId (Preferences.Current.ActiveDashboardId, delegate(int newDashboardPageId)
            {
                setActiveDashboardPage (DashboardManager.Instance.GetDashboardPageById (newDashboardPageId));
                Preferences.Current.SetActiveDashboardIdAndDashboardPageId (Preferences.Current.ActiveDashboardId, newDashboardPageId);

                layoutPages(DashboardManager.Instance.Dashboards);
            });
        }

		/// <summary>
		/// The cast needs ViewSettings to be a RadialGaugeConfiguration, so callers check for
		/// RadialGaugeView first; it is the same object, not a copy, so edits land on the item's
		/// settings. The locals configuration, minEntry and maxEntry exist because C# lambdas
		/// cannot use out parameters.
		/// </summary>
		void setupRadialGaugeDisplayConfigurationScreen (DashboardItem dashboardItem, RootElement displayConfigurationRoot, out RadialGaugeConfiguration radialGaugeConfiguration, out EntryElement minText, out EntryElement maxText, out RadioGroup multiplierRadioGroup, out RadioGroup numDecimalsRadioGroup)
		{
			radialGaugeConfiguration = (RadialGaugeConfiguration)dashboardItem.ViewSettings;
			radialGaugeConfiguration.LoggableItem = dashboardItem.LoggableItem;
			RadialGaugeConfiguration configuration = radialGaugeConfiguration;
			
			// Shows the stored minimum converted to a double and formatted as text.
			minText = new EntryElement("Custom Minimum", "Minimum", UIHelper.RemoveAndCastToDouble(radialGaugeConfiguration.MinimumValue).ToString(), false);
			minText.KeyboardType = UIKeyboardType.DecimalPad;
			minText.TextAlignment = UITextAlignment.Right;
			EntryElement minEntry = minText;

			maxText = new EntryElement("Custom Maximum", "Maximum", Convert.ToDouble(radialGaugeConfiguration.MaximumValue).ToString(), false);
			maxText.KeyboardType = UIKeyboardType.DecimalPad;
			maxText.TextAlignment = UITextAlignment.Right;
			EntryElement maxEntry = maxText;
			
			RootElement displayCalculations = new RootElement("Display Calculations");

			multiplierRadioGroup = new RadioGroup("Multiplier", 0);
			displayCalculations.Add(new Section("Display Calculations")
			                        {
										new RootElement("Display Multiplier", multiplierRadioGroup)
										{
											new Section("Display Multiplier") {
												new RadioElement("1x"),
												new RadioElement("10x"),
												new RadioElement("100x"),
												new RadioElement("1000x")
											},
										},
										new RootElement("Num decimals", numDecimalsRadioGroup = new RadioGroup("Num decimals", radialGaugeConfiguration.NumberOfDecimals))							
										{
											new Section("Num decimals") {
												new RadioElement("Automatic"),
												new RadioElement("0"),
												new RadioElement("1"),
												new RadioElement("2"),
												new RadioElement("3")
											},
										},
									});

			BooleanElement usePreferredUnitsElement = new BooleanElement("Use Preferred Units (SI)", radialGaugeConfiguration.UsePreferredUnits);
			// Toggling preferred units refills both entry fields from the configuration's current
			// minimum and maximum.
			usePreferredUnitsElement.ValueChanged += delegate
			{
				minEntry.Value = UIHelper.RemoveAndCastToDouble(configuration.MinimumValue).ToString();
				maxEntry.Value = Convert.ToDouble(configuration.MaximumValue).ToString();
			};

			displayConfigurationRoot.Add(new Section("Basic Gauge Configuration")
			{
                usePreferredUnitsElement,			
				minText,
				maxText,
				displayCalculations
			});

		}

		/// <summary>
		/// Fills the picker with built-in digital templates only; row order matches
		/// builtInTemplates indexes, which the template handler in ShowGaugeConfigurationEditor
		/// relies on, and userTemplates is returned empty.
		/// </summary>
		void setupDigitalGaugeStyleSelectionScreen (RadioGroup loadTemplateGroup, Section builtInSection, RootElement loadTemplateRoot, out IList<SGaugeTemplate> builtInTemplates, out IList<SGaugeTemplate> userTemplates)
		{
			builtInTemplates = SGaugeTemplate.BuiltInDigitalGaugeTemplates;
			
			userTemplates = new List<SGaugeTemplate>();
			
			loadTemplateRoot.Add(builtInSection);
			
			
			for (int i = 0; i < builtInTemplates.Count; i++)
				builtInSection.Add(new RadioElement(builtInTemplates[i].Name));
		}

		/// <summary>
		/// Same as the digital version but with the built-in radial templates.
		/// </summary>
		void setupRadialGaugeStyleSelectionScreen (RadioGroup loadTemplateGroup, Section builtInSection, RootElement loadTemplateRoot, out IList<SGaugeTemplate> builtInTemplates, out IList<SGaugeTemplate> userTemplates)
		{
			builtInTemplates = SGaugeTemplate.BuiltInRadialGaugeTemplates;
			
			userTemplates = new List<SGaugeTemplate>();
			
			loadTemplateRoot.Add(builtInSection);
			
			for (int i = 0; i < builtInTemplates.Count; i++)
				builtInSection.Add(new RadioElement(builtInTemplates[i].Name));
		}

		/// <summary>
		/// The name is shown with only its first letter capitalised, e.g. "MY CAR" becomes "My
		/// car". On "Yes" the active page is deleted; if no page is active the is-check is false
		/// and nothing is removed.
		/// </summary>
		void promptRemoveActiveDashboard ()
		{
			if (DashboardManager.Instance.DashboardCount != 0)
			{
                string dashboardName = DashboardManager.Instance.GetDashboardById(Preferences.Current.ActiveDashboardId).Name.ToLower();
                if (dashboardName.Length > 0)
                    dashboardName = dashboardName[0].ToString().ToUpper() + dashboardName.Substring(1);
                string message = "Are you sure you want to remove the current page from the " + dashboardName + " Dashboard?";

				UIHelper.PromptForYesNo(message, delegate
				{
					if (activeDashboard is DashboardPage)
						DashboardManager.Instance.DeleteDashboardPage(activeDashboard as DashboardPage);

				});
			}
		}

		/// <summary>
		/// Registers this controller as an edit-mode listener while the modal editor is open. Every
		/// keystroke in the name field renames the dashboard straight away. When the editor
		/// disappears it unsubscribes, unregisters, saves the dashboards and rebuilds the pages.
		/// </summary>
		void editDashboardSettings ()
		{
			DashboardManager.Instance.AddEditModeListener (this);

            Section dashboardNameSection = new Section ();
            string dashboardName = DashboardManager.Instance.GetDashboardById (Preferences.Current.ActiveDashboardId).Name;
            EntryElement dashboardNameEntry = new EntryElement("Dashboard Name", "", dashboardName, false);
            
            dashboardNameEntry.KeyboardType = UIKeyboardType.Default;
            dashboardNameEntry.Changed += (s, e) => {
                
                DashboardManager.Instance.RenameDashboardWithId(Preferences.Current.ActiveDashboardId, dashboardNameEntry.Value);
            };

            dashboardNameSection.Add (dashboardNameEntry);

            // Needs activeDashboard to be set; its items are built as editable sections below the
            // name field.
            RootElement rootElement = new RootElement("Edit Dashboard") { dashboardNameSection, activeDashboard.CreateSectionAndElements (true)};
            DashboardRootElement dashboardRoot = new DashboardRootElement (rootElement, new DashboardRootElement.DashboardRootElementTouchedAtLocation (this.PageTouched))
			{
				EnableDragDrop = true,
				ReloadUI = false
			};

			UIBarButtonItem doneButton = new UIBarButtonItem (UIBarButtonSystemItem.Done, delegate { this.ParentViewController.DismissViewControllerAsync(true); });
			
            CustomDialogViewController dialogView = new CustomDialogViewController (dashboardRoot) { Autorotate = true };

            UINavigationController navController = new UINavigationController (dialogView);


            // This handler is added every time the editor opens and is removed when it closes.
            EventHandler<DashboardsChangedEventArgs> dashboardsChanged = delegate
            {
                // Re-reads the active page from the saved preference ids and swaps the editor's
                // root, so the list follows changes made while the editor is open.
                activeDashboard = DashboardManager.Instance.GetDashboardById (Preferences.Current.ActiveDashboardId).PageWithId (Preferences.Current.ActiveDashboardPageId);
                dashboardRoot.Root = new RootElement ("Edit Dashboard") { dashboardNameSection, activeDashboard.CreateSectionAndElements (true) };

            };
            DashboardManager.Instance.DashboardsChanged += dashboardsChanged;

			navController.ModalPresentationStyle = UIModalPresentationStyle.CurrentContext;
			
			dialogView.ViewDisappearing += (ss, ee) =>
			{
				// Removed here so repeated openings do not stack handlers on the manager's event.
				DashboardManager.Instance.DashboardsChanged -= dashboardsChanged;
				DashboardManager.Instance.RemoveEditModeListener (this);
				DashboardManager.Instance.SaveDashboardChanges ();

				layoutPages (DashboardManager.Instance.Dashboards);
			};

			dialogView.Add (new Section() { new MenuElement("Load Default Dashboards", this.promptLoadDefaultDashboards, UITableViewCellAccessory.None) });

			dialogView.NavigationItem.Title = "Edit Dashboard";
			dialogView.NavigationItem.RightBarButtonItem = doneButton;
			
            this.PresentViewController(navController, true, null);
        }

		/// <summary>
		/// After a second yes/no, any presented editor is dismissed and the loading runs on a new
		/// thread. It shows progress, deletes every dashboard, adds the first default dashboard and
		/// saves it as active with page 1. InvokeOnMainThread in Xamarin.iOS waits for the main
		/// thread, so progressDisplay is assigned before the next block uses it.
		/// </summary>
		void promptLoadDefaultDashboards ()
		{
			Action continueAction = delegate
			{
				if (this.PresentedViewController != null)
					this.DismissViewControllerAsync (true);

				ProgressHandle progressDisplay = null;

				Action loadDefaultsAsync = delegate
				{

					this.InvokeOnMainThread (delegate
					{
						progressDisplay = new ProgressHandle ();
						UIHelper.ShowSynchronousActionProgressViewWithText (this.View, "Loading\nDefault Dashboards", ref progressDisplay);
					});

					InvokeOnMainThread (delegate
					{
						progressDisplay.SetHudPercentage (.2f);
					});

                    DashboardManager.Instance.DeleteAllDashboards();

                    DashboardManager.Instance.AddDashboardWithDashboardObject(DefaultDashboardsManager.DefaultDashboards[0], 
                                                                              delegate(int dashboardId)
                                                                              { 
                                                                                  Preferences.Current.SetActiveDashboardIdAndDashboardPageId(dashboardId, 1);
                                                                              });

                    InvokeOnMainThread (delegate
                    {			
						progressDisplay.SetHudPercentage (1f);
                        UIHelper.RemoveActionProgressViewWithHandle(ref progressDisplay);
					});
				};

				new Thread (() => loadDefaultsAsync ()).Start ();
			};
			
			UIHelper.PromptForYesNo ("This action will remove all existing dashboards", continueAction);
		}

		private void loadDefaultDashboardsInBackground ()
		{
		}
		#endregion

		#region Calibration

		/// <summary>
		/// Opens calibration through its own Show method, with this controller passed as the
		/// presenter.
		/// </summary>
		void calibrateDeviceSensors ()
		{
			new CalibrationViewController (true).Show (this);
		}
		#endregion

		/// <summary>
		/// Pushes the dashboard load/save screen onto this controller's navigation stack.
		/// </summary>
		void manageDashboards ()
		{
			var detailController = new LoadSaveDashboardsViewController (DashboardManager.Instance) {Title = "Dashboards"};
			this.NavigationController.PushViewController(detailController, true);
		}

		#region Event Handlers
		/// <summary>
		/// Page index is the offset divided by one page's width, that is the content width over the
		/// subview count, rounded; e.g. 960 content width with 3 subviews gives 320 per page, so an
		/// offset of 650 gives 2.03, which rounds to 2. It runs on every scroll event but only acts
		/// when the page index changes the active page.
		/// </summary>
		void HandleScrolled (object sender, EventArgs e)
		{
			//find out the page we are on
			int page = (int)(Math.Round (scrollView.ContentOffset.X / (scrollView.ContentSize.Width / ((scrollView.Subviews.Length)))));
			//set the page indicator to the correct value
			pageControl.CurrentPage = page;
						
			// Guards the indexer: only indexes from 0 to DashboardCount - 1 are looked up.
			if (page >= 0 && page + 1 <= DashboardManager.Instance.DashboardCount)
			{
				DashboardPage newDashboardPage = DashboardManager.Instance.Dashboards[(int)page];
				
				if (newDashboardPage != activeDashboard)
				{
					// Saving the ids first means other code reading preferences sees the new page
					// before monitoring is rewired.
					Preferences.Current.SetActiveDashboardIdAndDashboardPageId(newDashboardPage.ParentDashboard.DashboardId, newDashboardPage.UniquePageId);


					setActiveDashboardPage (newDashboardPage);
				}
			}
		}
		
		#region Pid Monitor

		/// <summary>
		/// Responses whose key maps to no known PID are dropped; otherwise the value goes to the
		/// gauges bound to that PID.
		/// </summary>
		void PIDMonitor_NewPIDResponseArrived (object sender, PIDResponseEventArgs e)
		{			
			PID pid = FindSendingPIDForKey (e.Key);
			if (pid == null)
				return;			
			setGaugeValues (pid, e.Block.Response.Value);
        }
		
		/// <summary>
		/// On the main thread, every GaugeView directly inside each page view is redrawn, then the
		/// disconnected overlay is hidden or shown to match the current connection status. Only
		/// direct children of the page views are checked, not nested views.
		/// </summary>
		void HandleConnectionChanged (object sender, EventArgs e)
		{
			this.InvokeOnMainThread (delegate
			{
				foreach (UIView page in scrollView.Subviews)
				{
					List<UIView> subViewsToUpdate = new List<UIView>();
					foreach (UIView view in page.Subviews)
					{
						if (view is GaugeView)
						{
							subViewsToUpdate.Add(view);
						}
					}
					
					foreach (UIView view in subViewsToUpdate)
					{
						view.SetNeedsDisplay();
					}
					
				}
	            
				if (CommManager.Instance.ConnectionStatus == ConnectionStatus.Connected)
	                hideReconnectOverlay ();
				else
	                showReconnectOverlay ();
			});
		}

		void HandleConnectionStatusDetailsChanged(object sender, ConnectionStatusDetailsEventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Maps each dashboard to a single page through PageWithId and lays out that list on the
		/// main thread.
		/// </summary>
		void HandleDashboardsChanged (object sender, DashboardsChangedEventArgs e)
		{
			InvokeOnMainThread (delegate
			{
				this.layoutPages (e.Dashboards.Select (p => p.PageWithId (Preferences.Current.ActiveDashboardId)).ToList ());
			});
		}
		#endregion		
		#region IReadPIDs

		/// <summary>
		/// Returns the active page's loggable PIDs with PID.ConnectionStatus added at the end, e.g.
		/// 3 page PIDs give 4 entries; activeDashboard must be set, or the call throws.
		/// </summary>
		public PID[] RequiredPIDs
		{
			get 
			{ 
				PID[] activeDashboardPids = activeDashboard.GetLoggablePIDs();
                List<PID> requiredPidsForPage = activeDashboardPids.ToList();
				
				requiredPidsForPage.Add(PID.ConnectionStatus);
				return requiredPidsForPage.ToArray();
						
			}
		}		
		
		public event EventHandler RequiredPIDsChanged;
		
		/// <summary>
		/// Raises RequiredPIDsChanged only when it has subscribers.
		/// </summary>
		protected void OnRequiredPIDsChanged (EventArgs e)
		{
			if (RequiredPIDsChanged != null)
				RequiredPIDsChanged(this, e);
		}
		
		#endregion		
		#region IReadSensors		

		/// <summary>
		/// Returns the active page's gauge sensors; activeDashboard must be set.
		/// </summary>
		public SensorMeasuringDevice[] RequiredSensors
		{
			get { return activeDashboard.GetGaugeSensors(); }
		}
		
		public event EventHandler RequiredSensorsChanged;
		
		/// <summary>
		/// Raises RequiredSensorsChanged only when it has subscribers.
		/// </summary>
		protected void OnRequiredSensorsChanged (EventArgs e)
		{
			if (RequiredSensorsChanged != null)
				RequiredSensorsChanged(this, e);
		}
		
		#endregion
		#region IEditModeListener

		public void EditModeChanged (bool isInEditMode)
		{

		}
		
		#endregion
		#region IOnLongClickListener		
		/// <summary>
		/// Only GaugeView long presses open an editor; the gauge's owning item is edited in the
		/// context of the active page.
		/// </summary>
		public void OnLongClick (UIView view)
		{
			// can receive a view or pid, need to decide which gauge
			
			if (view is GaugeView)
			{
				DashboardItem dashboardItem = (view as GaugeView).ParentDashboardItem;
				ShowGaugeEditor (dashboardItem, activeDashboard);			
			}
		}
		#endregion

		#region IShowContentsButton Methods

		/// <summary>
		/// Places the contents button next to the menu button, on the right when the popover layout
		/// is used and on the left otherwise.
		/// </summary>
		public void AddContentsButton(UIBarButtonItem button)
		{
			if (this.RequiresPopOver)
				NavigationItem.RightBarButtonItems = new[] { button, menuButton};
			else
			    NavigationItem.LeftBarButtonItems = new[] {button, menuButton};
		}
		
		/// <summary>
		/// Clears only the left-side items.
		/// </summary>
		public void RemoveContentsButton()
		{
			NavigationItem.LeftBarButtonItems = null;
		}
		#endregion
	}
}
