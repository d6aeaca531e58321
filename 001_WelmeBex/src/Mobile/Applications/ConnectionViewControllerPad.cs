using System;
using System.Linq;

using UIKit;

using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Shows the scan tool connection's status in the status items of an iPad navigation bar.
	/// </summary>
	public static class ConnectionViewControllerPad
	{
		/// <summary>
		/// Puts the status of details into the status label of the navigation controller's bar
		/// (Disconnected, Connecting or Connected).
		/// </summary>
		public static void Setup(UINavigationController navigationController, ConnectionStatusDetails details)
		{
			foreach (UILabel label in navigationController.NavigationBar.Subviews.OfType<UILabel>())
				label.Text = StatusText(details);
		}

		/// <summary>
		/// The words for the status of details.
		/// </summary>
		internal static string StatusText(ConnectionStatusDetails details)
		{
			switch (details.ConnectionStatus)
			{
				case ConnectionStatus.Disconnected:
					return "Disconnected";
				case ConnectionStatus.Connecting:
				case ConnectionStatus.WorkingToConnect:
					return "Connecting";
				default:
					return "Connected";
			}
		}
	}
}
