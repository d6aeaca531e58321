using System;
using System.Collections.Generic;
using System.Linq;
using ExternalAccessory;
using Foundation;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.Resources;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The trouble codes screen's use of the scan tool: its Connect button, the activity it shows while it
	/// reads or clears, its warnings and menu, and the rows of its table.
	/// </summary>
	public partial class TroubleCodesView
	{
		#region Private fields

		/// <summary>
		/// How many times the Connect button flashes to show the user what to do.
		/// </summary>
		private const int BlinkTimes = 3;

		/// <summary>
		/// The screen that keeps the device awake while it uses the scan tool.
		/// </summary>
		private static UIViewController scanToolLockOwner;

		private readonly ActivityView activityView = new ActivityView();
		private ToolbarButton connectButton;

		#endregion

		#region Private properties

		/// <summary>
		/// Whether the screen is the one shown (the top of its navigation stack), so a setup left for its
		/// next appearance can be finished now.
		/// </summary>
		private bool finishSetupWhenRunInView
		{
			get
			{
				return NavigationController != null && NavigationController.TopViewController == this;
			}
		}

		/// <summary>
		/// What a clear answers when the scan tool could not carry it out.
		/// </summary>
		private string ScanToolUnavailable
		{
			get
			{
				return Localizer.S("The scan tool is not available.");
			}
		}

		#endregion

		#region Scan tool

		/// <summary>
		/// Runs setup once the app's OBD-II connection exists.
		/// </summary>
		private void WhenOBDIIConnectionCreated(Action setup)
		{
			if (ScanToolConnectionManager.GetOBD2Connection() != null)
				setup();
		}

		/// <summary>
		/// Puts the screen's scan tool command in its toolbar: Connect, which connects to the saved adapter.
		/// </summary>
		private void SetupScanToolCommandsForConnectionCreated()
		{
			connectButton = new ToolbarButton(Localizer.S("Connect"));
			connectButton.TouchUpInside += (sender, e) => ScanToolOperations.Instance.ConnectToSavedScanTool();
			ToolbarItems = new[] { new UIBarButtonItem(connectButton) };
		}

		/// <summary>
		/// The screen takes the scan tool: the connection is in use, and the device stays awake (its screen
		/// does not lock) so the adapter's link is not cut.
		/// </summary>
		private void onScanToolLockRequired(UIViewController screen)
		{
			scanToolLockOwner = screen;
			UIApplication.SharedApplication.IdleTimerDisabled = true;
			ScanToolConnectionManager.GetOBD2Connection().ClosingStatus = ClosingStatus.Active;
		}

		/// <summary>
		/// The screen lets the scan tool go: the device may lock again, unless another screen took it.
		/// </summary>
		private void onScanToolUnlockRequired()
		{
			if (scanToolLockOwner != this)
				return;
			scanToolLockOwner = null;
			UIApplication.SharedApplication.IdleTimerDisabled = false;
		}

		/// <summary>
		/// Whether a request is being exchanged with the vehicle.
		/// </summary>
		private bool isScanning()
		{
			return ScanToolFactory.ScanTool.State == ConnectionState.PortConnectedDeviceConnectedActive;
		}

		/// <summary>
		/// The Bluetooth accessory connected to the device, or null.
		/// </summary>
		private EAAccessory GetExistingPeripheralDevice()
		{
			return EAAccessoryManager.SharedAccessoryManager.ConnectedAccessories.FirstOrDefault();
		}

		/// <summary>
		/// The adapter's name as it identified itself, with or without its version.
		/// </summary>
		private string GetBluetoothDisplayName(bool withVersion)
		{
			IElmDevice device = ScanToolFactory.ScanTool.GetElmDevice();
			if (device == null)
				return Localizer.S("Bluetooth adapter");
			if (withVersion || device.Version.Length == 0)
				return device.Identification;
			return device.Identification.Replace("v" + device.Version, string.Empty).Replace("V" + device.Version, string.Empty).Trim();
		}

		#endregion

		#region Messages and menus

		/// <summary>
		/// Tells the user the vehicle is not connected; dismissed runs when the message is closed.
		/// </summary>
		private void showNotConnectedWarning(EventHandler dismissed)
		{
			ScanToolOperations.Instance.DoPostOperationPopup(TroubleCodesView_Strings.ViewTitle, "The vehicle is not connected. Tap Connect, then read the codes again.", () => dismissed(this, EventArgs.Empty), null);
		}

		/// <summary>
		/// Hides the activity and warns the user; dismissed (may be null) runs when the warning is closed.
		/// </summary>
		private void UnsafeWarningView(string message, Action dismissed = null)
		{
			activityView.Hide();
			UIAlertView alert = new UIAlertView(TroubleCodesView_Strings.ViewTitle, message, null, Localization.OkButtonTitle);
			if (dismissed != null)
				alert.Dismissed += (sender, e) => dismissed();
			alert.Show();
		}

		/// <summary>
		/// Shows the activity with its message; blocking it also stops touches until it is hidden.
		/// </summary>
		private void BlockingActivityView(bool blocking)
		{
			if (blocking)
				activityView.ShowAndBlock();
			else
				activityView.Show();
		}

		/// <summary>
		/// The screen's menu: read the codes again, clear them, or cancel.
		/// </summary>
		private void showMenu()
		{
			UIAlertController menu = UIAlertController.Create(TroubleCodesView_Strings.ViewTitle, null, UIAlertControllerStyle.ActionSheet);
			menu.AddAction(UIAlertAction.Create(Localizer.S("Read Codes"), UIAlertActionStyle.Default, action => ReadData()));
			menu.AddAction(UIAlertAction.Create(TroubleCodesView_Strings.ClearCodesButtonTitle, UIAlertActionStyle.Default, action => clearCodesStep0()));
			menu.AddAction(UIAlertAction.Create(DynamicText.Cancel, UIAlertActionStyle.Cancel, null));
			PresentViewController(menu, true, null);
		}

		/// <summary>
		/// Shows the module choice over the screen until the choice is made or canceled.
		/// </summary>
		private void presentViewController(CodeModulesOptionsHelper helper)
		{
			helper.DismissViewController += (sender, e) => DialogController.Popover.Dismiss(true);
			DialogController.Popover.Present(this, helper.CreateDialog());
		}

		/// <summary>
		/// Shows the option chooser over the screen until its Done or Cancel is tapped.
		/// </summary>
		private void presentViewController<T>(MultipleOptionChooser<T> chooser)
		{
			DialogController.Popover.Present(this, chooser.Controller);
		}

		/// <summary>
		/// Shows the number of confirmed codes on the screen's tab (none for 0).
		/// </summary>
		private void setTabBarBadgeValue(int confirmedCodeCount)
		{
			TabBarItem.BadgeValue = confirmedCodeCount > 0 ? confirmedCodeCount.ToString() : null;
		}

		/// <summary>
		/// The first screen of the navigation stack that matches and is a T; null when none is.
		/// </summary>
		private T FindExistingUIViewController<T>(Func<UIViewController, bool> match) where T : UIViewController
		{
			IEnumerable<UIViewController> screens = NavigationController != null ? NavigationController.ViewControllers : new UIViewController[0];
			return screens.Where(match).OfType<T>().FirstOrDefault();
		}

		#endregion

		#region ActivityView class

		/// <summary>
		/// The activity shown over the screen (its message in the progress display) while it reads or
		/// clears, and the error met on the way.
		/// </summary>
		private sealed class ActivityView
		{
			private bool blocking;

			/// <summary>
			/// The message shown.
			/// </summary>
			public string Message { get; set; }

			/// <summary>
			/// The error met; null or empty when none.
			/// </summary>
			public string ErrorMessage { get; set; }

			/// <summary>
			/// The width (points) a letter of the message is expected to take.
			/// </summary>
			public int ExpectedStatusLetterWidth { get; set; }

			/// <summary>
			/// Keeps the error met.
			/// </summary>
			public void SetErrorMessage(string message)
			{
				this.ErrorMessage = message;
			}

			/// <summary>
			/// Shows the message.
			/// </summary>
			public void Show()
			{
				BigTed.BTProgressHUD.Show(this.Message ?? string.Empty);
			}

			/// <summary>
			/// Shows the message, and stops touches until the activity is hidden.
			/// </summary>
			public void ShowAndBlock()
			{
				this.Show();
				UIApplication.SharedApplication.BeginInvokeOnMainThread(() =>
				{
					if (this.blocking)
						return;
					this.blocking = true;
					UIApplication.SharedApplication.BeginIgnoringInteractionEvents();
				});
			}

			/// <summary>
			/// Hides the message, and lets touches through again.
			/// </summary>
			public void Hide()
			{
				BigTed.BTProgressHUD.Dismiss();
				UIApplication.SharedApplication.BeginInvokeOnMainThread(() =>
				{
					if (!this.blocking)
						return;
					this.blocking = false;
					UIApplication.SharedApplication.EndIgnoringInteractionEvents();
				});
			}
		}

		#endregion

		#region TroubleCodesTableSource rows

		partial class TroubleCodesTableSource
		{
			/// <summary>
			/// Every section, in its fixed place.
			/// </summary>
			public override nint NumberOfSections(UITableView tableView)
			{
				return ClearCodesButtonSectionNumber + 1;
			}

			/// <summary>
			/// The kind of codes of a code section; none for the other sections, or when nothing was read.
			/// </summary>
			public override string TitleForHeader(UITableView tableView, nint section)
			{
				if (troubleCodes == null)
					return null;
				switch ((int)section)
				{
					case ConfirmedCodesSectionNumber:
						return Localizer.S("Confirmed Trouble Codes");
					case PendingCodesSectionNumber:
						return Localizer.S("Pending Trouble Codes");
					case PermanentCodesSectionNumber:
						return TroubleCodes_Strings.PermanentTroubleCodes;
					case HistoricalCodesSectionNumber:
						return TroubleCodes_Strings.HistoricalTroubleCodes;
					case CurrentCodesSectionNumber:
						return TroubleCodes_Strings.CurrentTroubleCodes;
					default:
						return null;
				}
			}

			/// <summary>
			/// One row per code, or a "no codes" row; the additional-info row; the clear button's row.
			/// </summary>
			public override nint RowsInSection(UITableView tableview, nint section)
			{
				if (section == AdditionalInfoSectionNumber)
					return numAdditionalInfoRows;
				if (section == ClearCodesButtonSectionNumber)
					return clearCodesButton != null ? 1 : 0;
				return troubleCodes == null ? 0 : Math.Max(1, codesOf(section).Length);
			}

			/// <summary>
			/// A code with the module that reported it; the lamp and warm-ups; the clear button.
			/// </summary>
			public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
			{
				UITableViewCell cell = new UITableViewCell(UITableViewCellStyle.Value1, "TroubleCode");
				if (indexPath.Section == ClearCodesButtonSectionNumber)
				{
					cell.ContentView.AddSubview(clearCodesButton);
				}
				else if (indexPath.Section == AdditionalInfoSectionNumber)
				{
					cell.TextLabel.Text = troubleCodes.MilOn ? Localizer.S("Check engine light on") : Localizer.S("Check engine light off");
					cell.DetailTextLabel.Text = Localizer.S("{0} warm-ups since codes cleared", troubleCodes.WarmUpsSinceCleared);
				}
				else
				{
					TroubleCode[] codes = codesOf(indexPath.Section);
					if (codes.Length == 0)
					{
						cell.TextLabel.Text = Localizer.S("No codes detected");
						cell.TextLabel.Font = noCodesDetectedFont;
					}
					else
					{
						TroubleCode code = codes[indexPath.Row];
						cell.TextLabel.Text = code.Code;
						cell.DetailTextLabel.Text = code.Ecu.IsUnknown ? null : code.Ecu.DisplayTitle;
					}
				}
				return cell;
			}

			private TroubleCode[] codesOf(nint section)
			{
				switch ((int)section)
				{
					case ConfirmedCodesSectionNumber:
						return HasConfirmedCodes ? confirmedCodes : new TroubleCode[0];
					case PendingCodesSectionNumber:
						return HasPendingCodes ? pendingCodes : new TroubleCode[0];
					case PermanentCodesSectionNumber:
						return HasPermanentCodes ? permanentCodes : new TroubleCode[0];
					case HistoricalCodesSectionNumber:
						return HasHistoricalCodes ? historicalCodes : new TroubleCode[0];
					default:
						return HasCurrentCodes ? currentCodes : new TroubleCode[0];
				}
			}
		}

		#endregion

		#region CodeModulesOptionsHelper dialog

		partial class CodeModulesOptionsHelper
		{
			/// <summary>
			/// The dialog of the module choice, with Cancel and Done.
			/// </summary>
			internal DialogController CreateDialog()
			{
				DialogController dialog = new DialogController(section.Header, section);
				dialog.NavigationItem.LeftBarButtonItem = new UIBarButtonItem(DynamicText.Cancel, UIBarButtonItemStyle.Plain, CancelButton_TouchUpInside);
				dialog.NavigationItem.RightBarButtonItem = new UIBarButtonItem(DynamicText.Done, UIBarButtonItemStyle.Done, ContinueButton_TouchUpInside);
				return dialog;
			}
		}

		#endregion
	}
}
