using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Texts and image names of the app's screens, in the language of the user interface. Each is
	/// looked up under its property's name.
	/// </summary>
	internal static class Strings
	{
		#region Internal properties

		/// <summary>
		/// Title of the units preferences screen.
		/// </summary>
		internal static string UnitsPreferencesViewControllerTitle
		{
			get { return Localizer.Get(nameof(UnitsPreferencesViewControllerTitle)); }
		}

		/// <summary>
		/// Title of the communications preferences screen.
		/// </summary>
		internal static string CommunicationsPreferencesViewControllerTitle
		{
			get { return Localizer.Get(nameof(CommunicationsPreferencesViewControllerTitle)); }
		}

		/// <summary>
		/// Caption of the Wi-Fi adapter's IP address.
		/// </summary>
		internal static string WifiIpAddress
		{
			get { return Localizer.Get(nameof(WifiIpAddress)); }
		}

		/// <summary>
		/// Caption of the Wi-Fi adapter's TCP port.
		/// </summary>
		internal static string WifiPort
		{
			get { return Localizer.Get(nameof(WifiPort)); }
		}

		/// <summary>
		/// Name of the image of an empty circle (the connection indicator when not connected).
		/// </summary>
		internal static string LocalImageNameEmptyCircle
		{
			get { return Localizer.Get(nameof(LocalImageNameEmptyCircle)); }
		}

		#endregion
	}
}
