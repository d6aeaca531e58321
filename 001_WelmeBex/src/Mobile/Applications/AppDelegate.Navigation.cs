using System;
using CoreLocation;
using UIKit;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	public partial class AppDelegate
	{
		/// <summary>
		/// Raised on the scan tool's connection changes, for screens that follow them.
		/// </summary>
		public static event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

		/// <summary>
		/// The navigation of the app's window.
		/// </summary>
		internal static UINavigationController NavigationController
		{
			get { return UIApplication.SharedApplication.KeyWindow.RootViewController as UINavigationController; }
		}

		/// <summary>
		/// The menu at the side of the screens.
		/// </summary>
		internal static SidebarController SidebarController { get; } = new SidebarController();

		/// <summary>
		/// The tab bar whose height the screens lay their bars out by.
		/// </summary>
		internal static UITabBarController TabBarController { get; } = new UITabBarController();

		/// <summary>
		/// Whether the app shows its dark theme (off unless set).
		/// </summary>
		internal static bool DarkMode { get; set; }

		/// <summary>
		/// Whether logs get GPS coordinates: only while location services are on.
		/// </summary>
		internal static bool LoggingGPSCoordinates
		{
			get { return CLLocationManager.LocationServicesEnabled; }
		}

		static void raiseConnectionStateChanged(object sender, ConnectionStateEventArgs e)
		{
			EventHandler<ConnectionStateEventArgs> handler = ConnectionStateChanged;
			if (handler != null)
				handler(sender, e);
		}
	}
}
