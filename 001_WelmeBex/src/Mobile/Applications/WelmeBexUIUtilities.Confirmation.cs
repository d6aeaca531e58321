using System;
using System.IO;
using System.Net;
using CoreGraphics;
using Foundation;
using UIKit;
using WelmeBex.Utilities;
using WelmeBex.Utilities.CalculationsEngine;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What the main view shares with the screens: the app's settings, its confirmation window (and the number pad it
	/// keeps clear of), and the windows it opens.
	/// </summary>
	public sealed partial class WelmeBexUIUtilities
	{
		#region Fields

		private CGRect? numberPadFrame;

		#endregion

		#region Construction

		/// <summary>
		/// Follows the keyboard (a number entry's number pad) as the system shows and hides it.
		/// </summary>
		private WelmeBexUIUtilities()
		{
			NSNotificationCenter.DefaultCenter.AddObserver(new NSString("UIKeyboardDidShowNotification"), notification =>
			{
				NSValue frame = notification.UserInfo.ValueForKey(new NSString("UIKeyboardFrameEndUserInfoKey")) as NSValue;
				this.numberPadFrame = frame == null ? (CGRect?)null : frame.CGRectValue;
			});
			NSNotificationCenter.DefaultCenter.AddObserver(new NSString("UIKeyboardDidHideNotification"), notification => this.numberPadFrame = null);
		}

		/// <summary>
		/// The app's.
		/// </summary>
		public static WelmeBexUIUtilities Current { get; } = new WelmeBexUIUtilities();

		#endregion

		#region Settings

		/// <summary>
		/// The app's settings.
		/// </summary>
		public static class GlobalSettings
		{
			/// <summary>
			/// The settings of the whole app, kept in its preferences file.
			/// </summary>
			public static ApplicationSettings GlobalApplicationSettings { get; } = new ApplicationSettings(PreferenceStore.Shared);
		}

		/// <summary>
		/// The settings the app keeps for the vehicles.
		/// </summary>
		public PersistedSettings PersistedSettingsManager { get; } = new PersistedSettings();

		/// <summary>
		/// The settings the app keeps for the vehicles.
		/// </summary>
		public sealed class PersistedSettings
		{
			internal PersistedSettings()
			{
			}

			/// <summary>
			/// Whether dashboards were chosen for the vehicle.
			/// </summary>
			public bool DashboardConfigurationForVehicleExists(Vehicle vehicle)
			{
				return vehicle.RequiredDashboardInformation.Count > 0;
			}
		}

		#endregion

		#region Confirmation window

		/// <summary>
		/// The main view's confirmation window.
		/// </summary>
		public UIView MainViewConfirmationWindow { get; } = new UIView();

		/// <summary>
		/// The switches that page the confirmation window.
		/// </summary>
		public UIView MainViewConfirmationWindowPaginationSwitches { get; } = new UIView();

		/// <summary>
		/// The app's name on the device (its Info.plist's CFBundleDisplayName).
		/// </summary>
		public string ApplicationDisplayName()
		{
			NSObject name = NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleDisplayName");
			return name == null ? null : name.ToString();
		}

		/// <summary>
		/// The text as markup that shows it as it is (its markup characters escaped).
		/// </summary>
		public string MarkupCMinusForStaticText(string text)
		{
			return WebUtility.HtmlEncode(text);
		}

		/// <summary>
		/// Shows the markup's text over the screen, titled with the app's name; OK closes it and runs the action.
		/// </summary>
		public void ShowConfirmationWindow(string markup, UINavigationController navigationController, Action shown)
		{
			UIAlertController alert = UIAlertController.Create(ApplicationDisplayName(), WebUtility.HtmlDecode(markup), UIAlertControllerStyle.Alert);
			alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, action => shown()));
			navigationController.PresentViewController(alert, true, null);
		}

		/// <summary>
		/// The frame of the number pad while it shows, for the confirmation window to keep clear of it; null when
		/// it does not show.
		/// </summary>
		public CGRect? RequestNumberPadAttention()
		{
			return this.numberPadFrame;
		}

		#endregion

		#region Windows

		/// <summary>
		/// Forgets the dashboards chosen for the vehicle, and says to choose them again.
		/// </summary>
		public void ResetVehicleDasboardConfigurationWithDashboardChooser(Vehicle vehicle, UINavigationController navigationController)
		{
			vehicle.RequiredDashboardInformation.Clear();
			showMessage(navigationController, "Dashboards", "The vehicle's dashboards were reset: choose its dashboards again.");
		}

		/// <summary>
		/// Opens the help and contact screen; the handler hears it close.
		/// </summary>
		public void WindowWithAllContactInformationSimple(UINavigationController navigationController, EventHandler<ViewClosingEventArgs> closed)
		{
			navigationController.PushViewController(new HelpView(() => closed(this, new ViewClosingEventArgs())), true);
		}

		/// <summary>
		/// Opens the help page (in the language of the help, English) titled as given; says so when the app has no
		/// such page.
		/// </summary>
		public void AttemptShowingHTMLFile(string fileName, string title, UINavigationController navigationController)
		{
			string path = Global.HelpAssets.GetPath(Path.Combine("en", fileName));
			if (File.Exists(path))
			{
				navigationController.PushViewController(new WebViewController(title, path), true);
				return;
			}
			showMessage(navigationController, title, "This help page is not available.");
		}

		private static void showMessage(UINavigationController navigationController, string title, string message)
		{
			UIAlertController alert = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
			alert.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, null));
			navigationController.PresentViewController(alert, true, null);
		}

		#endregion
	}
}
