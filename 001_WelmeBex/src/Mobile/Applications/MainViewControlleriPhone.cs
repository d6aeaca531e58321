/*
 * Builds the iPhone home screen: a two-page paged scroll view of icon grids with a page control
 * beneath it, a Help menu button, a vehicle-editor button, and a bottom-toolbar button that
 * connects or disconnects the scan tool. ViewDidLoad creates the scroll view before the pages,
 * since each page is added into it. Only then does it apply the disconnected state, which touches
 * both the button and the pages. Connection and ECU events are handled only while the view is
 * visible, while vehicle events are subscribed at load and shown on the main thread. Layout keeps
 * the visible page index across size and rotation changes.
 */
using System;
using System.Collections.Generic;
using System.Timers;

using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Applications;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Analysis;
using WelmeBex.OBD2.Connection;
using WelmeBex.Resources;
using WelmeBex.Utilities.Diagnostics;
using WelmeBex.Utilities.UI;
using WelmeBex.Utilities.VehicleManagement;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public class MainViewControlleriPhone : UIViewController
	{
		#region Constants

		/// <summary>
		/// Height of each grid page, set once in the static constructor. The scroll view, its pages
		/// and the page control's position all derive from it.
		/// </summary>
		public static readonly float PageFrameHeight;
		/// <summary>
		/// Set to 2 in the static constructor. It must match the pages entries filled by
		/// setupPage1Views and setupPage2Views, because the layout loops index pages up to this
		/// count.
		/// </summary>
		private static readonly int NumberOfPages;

		#endregion

		#region Private Fields

		private UIPageControl pageControl;
		private UIScrollView scrollView;

		private ToolbarButton connectDisconnectBarButton;
		private UIBarButtonItem helpBarButton;
		private UIBarButtonItem vehicleEditorBarButton;
		private UIToolbar bottomToolbar;
		/// <summary>
		/// One entry per scroll page, indexed by page number; every loop over it skips null
		/// entries.
		/// </summary>
		private SelectionGridPage[] pages;
		/// <summary>
		/// Set by WillRotate and cleared by DidRotate. While it is set, ViewWillLayoutSubviews
		/// leaves the scroll view alone, and DidRotate does the relayout once with the final
		/// bounds.
		/// </summary>
		private bool isRotating = false;

		#endregion

		#region Construction

		public MainViewControlleriPhone() : base("MainViewControlleriPhone", null)
		{
		}

		#endregion

		#region Private Properties

		private nfloat BottomToolBarHeight { get { return NavigationController.Toolbar.Frame.Height; } }

		#endregion

		#region Misc Overridden Methods

		public override void DidReceiveMemoryWarning()
		{
			base.DidReceiveMemoryWarning();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// The page index is the integer quotient of offset by width: at a 320-point width, an
		/// offset of 400 gives page 1. The page is redrawn only when the offset lands exactly on a
		/// page boundary, such as 320, so positions in the middle of a swipe draw nothing. Negative
		/// bounce offsets are ignored.
		/// </summary>
		private void HandleScrolled(object sender, EventArgs e)
		{
			pageControl.CurrentPage = (int)scrollView.ContentOffset.X / (int)scrollView.Frame.Width;
			int x = (int)scrollView.ContentOffset.X;
			if (x >= 0 && x % (int)scrollView.Frame.Width == 0)
			{
				pages[x / (int)scrollView.Frame.Width].Draw(pages[x / (int)scrollView.Frame.Width].Frame);
			}
		}

		/// <summary>
		/// The status is applied on the main thread, because setConnectionState changes button
		/// titles and redraws pages.
		/// </summary>
		private void HandleConnectionStatusDetailsChanged(object sender, ConnectionStatusDetailsEventArgs e)
		{
			InvokeOnMainThread(() =>
			{
				setConnectionState(e.ConnectionStatusDetails.ConnectionStatus);
			});
		}

		/// <summary>
		/// Scrolls to the tapped page at the page index times the view width. It redraws that page
		/// if the offset read back already lies on a page boundary.
		/// </summary>
		private void PageControl_ValueChanged(object sender, EventArgs e)
		{
			scrollView.SetContentOffset(new CGPoint(pageControl.CurrentPage * View.Frame.Width, 0), true);
			int x = (int)scrollView.ContentOffset.X;
			if (x >= 0 && x % (int)scrollView.Frame.Width == 0)
			{
				pages[x / (int)scrollView.Frame.Width].Draw(pages[x / (int)scrollView.Frame.Width].Frame);
			}
		}

		#endregion

		#region UIViewController Overrides

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// create menu button
			helpBarButton = new UIBarButtonItem(ImageLoader.LoadUiImage("MenuButton"), UIBarButtonItemStyle.Plain, (sender, e) => showHelp());
			NavigationItem.LeftBarButtonItem = helpBarButton;

			// Add the Vehicle Editor bar button to the right of the navigation bar

			UIImage toolbarIcon = ImageLoader.LoadUiImage("VehicleEditorButton");
			vehicleEditorBarButton = new UIBarButtonItem(toolbarIcon, UIBarButtonItemStyle.Plain, (sender, e) => VehicleEditorHelper.StartVehicleEditor());
			NavigationItem.RightBarButtonItem = vehicleEditorBarButton;

			// Add the connect bar button to the bottom toolbar 

			string connectButtonImageName = "ScanToolIcon";

			UIImage connectButtonImage = ImageLoader.LoadUiImage(connectButtonImageName);
			connectDisconnectBarButton = new ToolbarButton(Localizer.S("Connect"));
			connectDisconnectBarButton.SetTitle(Localizer.S("Connect"));
			connectDisconnectBarButton.SetImage(connectButtonImage, UIControlState.Normal);
			connectDisconnectBarButton.SetTitleColor(UIColor.Black, UIControlState.Normal);
			connectDisconnectBarButton.BackgroundColor = ApplicationData.Instance.BottomToolBarButtonColor;
			connectDisconnectBarButton.TouchUpInside += (sender, e) => connect();
			UIBarButtonItem connectBarButton = new UIBarButtonItem(connectDisconnectBarButton);

			// add the connection bar button to the toolbar and set the toolbar to not be translucent

			UIBarButtonItem flexibleSpace = new UIBarButtonItem(UIBarButtonSystemItem.FlexibleSpace);
			// The flexible space after the connect button keeps it at the left edge of the bottom
			// toolbar.
			ToolbarItems = new UIBarButtonItem[]{connectBarButton, flexibleSpace};
			NavigationController.Toolbar.Translucent = false;
			NavigationController.Toolbar.BackgroundColor = ApplicationData.Instance.BottomToolBarButtonColor;
			bottomToolbar = NavigationController.Toolbar;

			// tint the navigation buttons
			NavigationController.NavigationBar.TintColor = UIColor.Black;

			// set up the page views
			pages = new SelectionGridPage[NumberOfPages];

			// Must run before the page setup methods, which add their pages as subviews of the
			// scroll view created here.
			setupScrollView();

			setupPage1Views();
			setupPage2Views();

			// start off by setting the connection state to disconnected
			setConnectionState(WelmeBex.OBD2.ConnectionStatus.Disconnected);

			FaultCodeManager.Instance.AddKnownStandardCodes();

			// Subscribed once per load and not removed in ViewWillDisappear, so these dialogs can
			// also be raised while another screen is on top.
			VehicleManager.Instance.NewVehicleConnected += HandleNewVehicleConnected;
			VehicleManager.Instance.NeedVehicleSelection += HandleNeedVehicleSelection;
		}

		/// <summary>
		/// Subscribes before asking to connect to the saved scan tool, so the status changes raised
		/// by that attempt reach this screen.
		/// </summary>
		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);

			ScanToolOperations.Instance.ConnectionStatusDetailsChanged += HandleConnectionStatusDetailsChanged;
			ScanTool.Instance.SelectECU += HandleSelectECU;

			ScanToolOperations.Instance.ConnectToSavedScanTool();
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);

			// Removes the handlers added in ViewDidAppear, so each appearance holds one handler of
			// each kind.
			ScanToolOperations.Instance.ConnectionStatusDetailsChanged -= HandleConnectionStatusDetailsChanged;
			ScanTool.Instance.SelectECU -= HandleSelectECU;
		}

		/// <summary>
		/// Outside rotation, the page index is read from the old offset before the frame changes,
		/// then restored at the new width. For example, on page 1 at width 320 (offset 320), a
		/// change to width 568 moves the offset to 568. The 30-point page control sits just below
		/// the scroll view. The bottom toolbar is pinned to the view's bottom in every case.
		/// </summary>
		public override void ViewWillLayoutSubviews()
		{
			base.ViewWillLayoutSubviews();

			if (!isRotating)
			{
				int numberOfPagesBefore = (int)scrollView.ContentOffset.X / (int)scrollView.Frame.Width;

				scrollView.Frame = new CGRect(0, TopLayoutGuide.Length, View.Bounds.Width, PageFrameHeight);
				scrollView.ContentSize = new CGSize(scrollView.Frame.Width * NumberOfPages, PageFrameHeight);

				scrollView.SetContentOffset(new CGPoint(scrollView.Frame.Width * numberOfPagesBefore, scrollView.ContentOffset.Y), false);
				pageControl.Frame = new CGRect(0, scrollView.Frame.Bottom, View.Bounds.Width, 30);

				for (int pageNum = 0; pageNum < NumberOfPages; ++pageNum)
				{
					if (pages[pageNum] != null)
					{
						pages[pageNum].Frame = new CGRect(scrollView.Frame.Width * pageNum, 0, scrollView.Frame.Width, PageFrameHeight);
					}
				}
			}

			bottomToolbar.Frame = new CGRect(0, View.Bounds.Height - NavigationController.Toolbar.Frame.Height, bottomToolbar.Frame.Width, NavigationController.Toolbar.Frame.Height);
		}

		/// <summary>
		/// Marks rotation in progress. For portrait targets, the scroll view and pages are resized
		/// now at the current view width; landscape targets wait for DidRotate.
		/// </summary>
		public override void WillRotate(UIInterfaceOrientation toInterfaceOrientation, double duration) 
		{
			isRotating = true;
			base.WillRotate(toInterfaceOrientation, duration);

			if (toInterfaceOrientation == UIInterfaceOrientation.Portrait || toInterfaceOrientation == UIInterfaceOrientation.PortraitUpsideDown)
			{
				scrollView.Frame = new CGRect(0, TopLayoutGuide.Length, View.Bounds.Width, PageFrameHeight);
				scrollView.ContentSize = new CGSize(scrollView.Frame.Width * NumberOfPages, PageFrameHeight);

				for (int pageNum = 0; pageNum < NumberOfPages; ++pageNum)
				{
					if (pages[pageNum] != null)
					{
						pages[pageNum].Frame = new CGRect(scrollView.Frame.Width * pageNum, 0, scrollView.Frame.Width, PageFrameHeight);
					}
				}
			}
		
		}

		/// <summary>
		/// Clears the rotation flag and performs the relayout that ViewWillLayoutSubviews skipped,
		/// keeping the page index the same way.
		/// </summary>
		public override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation) 
		{
			base.DidRotate(fromInterfaceOrientation);

			isRotating = false;

			int numberOfPagesBefore = (int)scrollView.ContentOffset.X / (int)scrollView.Frame.Width;

			scrollView.Frame = new CGRect(0, TopLayoutGuide.Length, View.Bounds.Width, PageFrameHeight);
			scrollView.ContentSize = new CGSize(scrollView.Frame.Width * NumberOfPages, PageFrameHeight);
			scrollView.SetContentOffset(new CGPoint(scrollView.Frame.Width * numberOfPagesBefore, scrollView.ContentOffset.Y), false);
			pageControl.Frame = new CGRect(0, scrollView.Frame.Bottom, View.Bounds.Width, 30);

			for (int pageNum = 0; pageNum < NumberOfPages; ++pageNum)
			{
				if (pages[pageNum] != null)
				{
					pages[pageNum].Frame = new CGRect(scrollView.Frame.Width * pageNum, 0, scrollView.Frame.Width, PageFrameHeight);
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Six sections fill the three-by-two grid in list order; each opens its page through
		/// NavigationHelper when tapped.
		/// </summary>
		private void setupPage1Views()
		{
			SelectionGridSection[] sections =
			{
				new SelectionGridSection(Localizer.S("Read Fault\nCodes"), ImageLoader.LoadUiImage("ReadFaults"), 0, DorsaRioPage.FaultCodes, View.Bounds),
				new SelectionGridSection(Localizer.S("Clear Fault\nCodes"), ImageLoader.LoadUiImage("ClearFaults"), 1, DorsaRioPage.ClearCodes, View.Bounds),
				new SelectionGridSection(Localizer.S("Live Data"), ImageLoader.LoadUiImage("LiveData"), 2, DorsaRioPage.LiveData, View.Bounds),
				new SelectionGridSection(Localizer.S("Freeze Frame"), ImageLoader.LoadUiImage("FreezeFrame"), 3, DorsaRioPage.FreezeFrame, View.Bounds),
				new SelectionGridSection(Localizer.S("I/M Readiness"), ImageLoader.LoadUiImage("MonitorStatus"), 4, DorsaRioPage.MonitorStatus, View.Bounds),
				new SelectionGridSection(Localizer.S("Plot Control"), ImageLoader.LoadUiImage("PlotControl"), 5, DorsaRioPage.PlotControl, View.Bounds)
			};

			List<SelectionGridSection> sectionList = new List<SelectionGridSection>(sections);

			pages[0] = new SelectionGridPage(sectionList);

			scrollView.AddSubview(pages[0]);
		}

		/// <summary>
		/// Three sections plus a trailing null. The grid fills the left column first, so these
		/// three take it and the null leaves the top right slot empty. The location arguments play
		/// no part in placement.
		/// </summary>
		private void setupPage2Views()
		{
			SelectionGridSection[] sections =
			{
				new SelectionGridSection("Demon Device", ImageLoader.LoadUiImage("DemonDevice"), 0, DorsaRioPage.DemonDevice, View.Bounds),
				new SelectionGridSection("Drive Record", ImageLoader.LoadUiImage("DriveRecord"), 2, DorsaRioPage.DriveRecord, View.Bounds),
				new SelectionGridSection("Demon SIM", ImageLoader.LoadUiImage("DemonSim"), 3, DorsaRioPage.DemonSim, View.Bounds)
			};

			List<SelectionGridSection> sectionList = new List<SelectionGridSection>(sections) { null };

			pages[1] = new SelectionGridPage(sectionList);

			scrollView.AddSubview(pages[1]);
		}

		/// <summary>
		/// The content is the page count times the frame width, and paging snaps scrolling to whole
		/// pages. The page control's ValueChanged and the scroll view's Scrolled keep the two in
		/// step.
		/// </summary>
		private void setupScrollView()
		{
			scrollView = new UIScrollView(new CGRect(0, TopLayoutGuide.Length, View.Bounds.Width, PageFrameHeight));
			scrollView.PagingEnabled = true;

			pageControl = new UIPageControl();

			pageControl.CurrentPage = 0;
			pageControl.Frame = new CGRect(0, scrollView.Frame.Bottom, View.Bounds.Width, 30);
			pageControl.NumberOfPages = NumberOfPages;
			pageControl.HidesForSinglePage = true;
			pageControl.BackgroundColor = UIColor.White;
			pageControl.CurrentPageIndicatorTintColor = UIColor.Black;
			pageControl.ValueChanged += PageControl_ValueChanged;

			scrollView.ContentOffset = new CGPoint(0, 0);
			scrollView.ContentSize = new CGSize(scrollView.Frame.Width * NumberOfPages, PageFrameHeight);
			scrollView.BackgroundColor = UIColor.White;

			View.AddSubview(scrollView);
			View.AddSubview(pageControl);

			scrollView.Scrolled += HandleScrolled;
		}

		/// <summary>
		/// When disconnected, the user picks a transport; in any other status the tool is
		/// disconnected. While connecting, setConnectionState disables the button, so taps do not
		/// arrive here then.
		/// </summary>
		private void connect()
		{
			if (ScanToolOperations.Instance.ConnectionStatusDetails.ConnectionStatus == WelmeBex.OBD2.ConnectionStatus.Disconnected)
			{
				promptForInterfaceCommunicationType();
			}
			else
			{
				ScanToolOperations.Instance.Disconnect();
			}
		}

		/// <summary>
		/// Cancel is always at index 0, and Bluetooth and WiFi are added only if available, so the
		/// dismissed index maps straight back into the list. With only WiFi available, the list is
		/// Cancel, WiFi, and index 1 picks WiFi. Any chosen title other than Bluetooth counts as
		/// WiFi. The choice is stored before connecting.
		/// </summary>
		private void promptForInterfaceCommunicationType()
		{
			List<string> buttons = new List<string>();

			bool bluetoothIsAvailable = CommonConnectionHandler.Instance.IsConnectionMethodAvailable(ScanToolCommunicationsMethod.Bluetooth);
			bool wiFiIsAvailable = CommonConnectionHandler.Instance.IsConnectionMethodAvailable(ScanToolCommunicationsMethod.WiFi);

			buttons.Add(Localizer.S("Cancel"));

			if (bluetoothIsAvailable)
			{
				buttons.Add("Bluetooth");
			}

			if (wiFiIsAvailable)
			{
				buttons.Add("WiFi");
			}

			UIActionSheet connectTypeActionSheet = new UIActionSheet(Localizer.S("Connect Via:"), null, null, null, buttons.ToArray());
			connectTypeActionSheet.WillDismiss += (s, e) => 
			{
				if (e.ButtonIndex > 0)
				{
					if (buttons[(int)e.ButtonIndex] == "Bluetooth")
					{
						ApplicationData.Instance.PluggableCommunicationMethod = ScanToolCommunicationsMethod.Bluetooth;
					}
					else
					{
						ApplicationData.Instance.PluggableCommunicationMethod = ScanToolCommunicationsMethod.WiFi;
					}

					ScanToolOperations.Instance.ConnectToSavedScanTool();
				}
			};

			connectTypeActionSheet.ShowInView(View);
		}

		/// <summary>
		/// Disconnected shows an enabled Connect button with the scan-tool icon, connecting states
		/// show a disabled Working button, and connected states show an enabled Disconnect button.
		/// The disconnected and connected branches also mark each page for redraw. Any other status
		/// leaves everything unchanged.
		/// </summary>
		private void setConnectionState(ConnectionStatus connectionStatus)
		{
			if (connectionStatus == ConnectionStatus.Disconnected)
			{
				connectDisconnectBarButton.Enabled = true;
				connectDisconnectBarButton.SetTitle(Localizer.S("Connect"));
				string connectButtonImageName = "ScanToolIcon";
				UIImage connectButtonImage = ImageLoader.LoadUiImage(connectButtonImageName);
				connectDisconnectBarButton.SetImage(connectButtonImage, UIControlState.Normal);
				foreach (SelectionGridPage page in pages)
				{
					if (page != null)
					{
						page.SetNeedsDisplay();
					}
				}
			}
			else if (connectionStatus == ConnectionStatus.Connecting || connectionStatus == ConnectionStatus.WorkingToConnect)
			{
				connectDisconnectBarButton.Enabled = false;
				connectDisconnectBarButton.SetTitle(Localizer.S("Working"));
			}
			else if (connectionStatus == ConnectionStatus.Connected || connectionStatus == ConnectionStatus.UpAndRunning)
			{
				connectDisconnectBarButton.Enabled = true;
				connectDisconnectBarButton.SetTitle(Localizer.S("Disconnect"));

				foreach (SelectionGridPage page in pages)
				{
					if (page != null)
					{
						page.SetNeedsDisplay();
					}
				}
			}
		}

		private void showHelp()
		{
			NavigationHelper.Instance.NavigateToViewController(DorsaRioPage.Help);
		}

		private void HandleSelectECU(object sender, SelectedECUEventArgs e)
		{
			ScanToolOperations.Instance.SelectECU(e.Index, e.HighestAllowedProtocol);
		}

		private void HandleNewVehicleConnected(object sender, VehicleEventArgs e)
		{
			InvokeOnMainThread(() => showNewVehicleDialogs(e.VehicleWithEnhancedSupportFlag, false));
		}

		private void HandleNeedVehicleSelection(object sender, NeedVehicleSelectionEventArgs e)
		{
			InvokeOnMainThread(() => showNewVehicleDialogs(e.VehicleWithEnhancedSupportFlag, true));
		}

		/// <summary>
		/// A vehicle whose system lists at least one option gets the options form sheet, and its
		/// closing is handled by HandleDisplayOptionsViewClosing. Otherwise a sheet appears only
		/// when confirmation text is asked for. That sheet quotes the VIN if one was read, and
		/// explains vehicle configurations if the vehicle is null or its VIN is empty.
		/// </summary>
		private void showNewVehicleDialogs(VehicleWithEnhancedSupportFlag vehicleWithEnhancedSupportFlag, bool showConfirmationText)
		{
			if (vehicleWithEnhancedSupportFlag != null && vehicleWithEnhancedSupportFlag.VehicleSystem.Options != null && vehicleWithEnhancedSupportFlag.VehicleSystem.Options.Count > 0)
			{
				DisplayOptionsViewController displayOptionsViewController = new DisplayOptionsViewController(vehicleWithEnhancedSupportFlag.VehicleSystem);
				displayOptionsViewController.ModalPresentationStyle = UIModalPresentationStyle.FormSheet;
				displayOptionsViewController.ViewClosing += HandleDisplayOptionsViewClosing;
				PresentViewController(displayOptionsViewController, true, null);
			}
			else if (showConfirmationText)
			{
				string text = "";
				if (vehicleWithEnhancedSupportFlag != null && !string.IsNullOrEmpty(vehicleWithEnhancedSupportFlag.Vehicle.VIN))
				{
					text = Localizer.S("Congratulations, you just read the VIN number {0} from your vehicle.", vehicleWithEnhancedSupportFlag.Vehicle.VIN);
				}
				else
				{
					text = Localizer.S("Because your vehicle does not provide a VIN number, you either need to select your car from a previously used vehicle configuration or create a new configuration for your vehicle.");
				}

				BTActionSheet actionSheet = new BTActionSheet(text, null, Localizer.S("OK"), new string[]
				{
					Localizer.S("What is a Vehicle Configuration?")
				});
				actionSheet.ParentView = View;
				actionSheet.ShowInView(View);
			}
		}
		#endregion

		/// <summary>
		/// Sets a 320 by 480 layout resolution before computing the page height. The height is the
		/// screen height minus the status bar, navigation bar and toolbar heights and a fixed 37
		/// points.
		/// </summary>
		static MainViewControlleriPhone()
		{
			Layout.SetResolution(320, 480);
			PageFrameHeight = (float)Layout.ScreenHeight - Layout.StatusBarHeight - Layout.NavigationBarHeight() - Layout.ToolBarHeight - 37;
			NumberOfPages = 2;
		}

		/// <summary>
		/// Result true goes on to choose among existing vehicle configurations. Result false shows
		/// the post-operation popup for the current operation, read from
		/// OperationDescriptionController's shared state.
		/// </summary>
		private void HandleDisplayOptionsViewClosing(object sender, ViewClosingEventArgs e)
		{
			if (e.Result)
			{
				ScanToolOperations.Instance.SelectVehicleFromExistingConfigurations(OperationDescriptionController.OperationPerformed);
			}
			else
			{
				ScanToolOperations.Instance.DoPostOperationPopup
				(
					OperationDescriptionController.OperationPerformed,
					OperationDescriptionController.Operations[OperationDescriptionController.CurrentOperation],
					null,
					ModuleIdentificationHandler.VehicleIdentification
				);
			}
		}
	}
}
