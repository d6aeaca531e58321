using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Texts and image names of the app's screens, in the language of the user interface. Each is
	/// looked up under its property's name.
	/// </summary>
	internal static partial class Strings
	{
		#region Internal constants

		/// <summary>
		/// Key of the display name of the ECOmmand product.
		/// </summary>
		internal const string ecommandDisplayNameKey = "ecommandDisplayName";

		#endregion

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
		/// Title of the radial gauge designer's choice of the frame properties.
		/// </summary>
		internal static string FrameConfigurationString
		{
			get { return Localizer.Get(nameof(FrameConfigurationString)); }
		}

		/// <summary>
		/// Title of the radial gauge designer's choice of the axis properties.
		/// </summary>
		internal static string AxisConfigurationString
		{
			get { return Localizer.Get(nameof(AxisConfigurationString)); }
		}

		/// <summary>
		/// Title of the radial gauge designer's choice of the needle properties.
		/// </summary>
		internal static string NeedleConfigurationString
		{
			get { return Localizer.Get(nameof(NeedleConfigurationString)); }
		}

		/// <summary>
		/// Title of the radial gauge designer's choice of the range properties.
		/// </summary>
		internal static string RangeConfigurationString
		{
			get { return Localizer.Get(nameof(RangeConfigurationString)); }
		}

		/// <summary>
		/// Name of the image of an empty circle (the connection indicator when not connected).
		/// </summary>
		internal static string LocalImageNameEmptyCircle
		{
			get { return Localizer.Get(nameof(LocalImageNameEmptyCircle)); }
		}

		/// <summary>
		/// Title of the preferences screen.
		/// </summary>
		internal static string PreferencesViewControllerTitle
		{
			get { return Localizer.Get(nameof(PreferencesViewControllerTitle)); }
		}

		/// <summary>
		/// Title of the general preferences screen.
		/// </summary>
		internal static string GeneralPreferencesViewControllerTitle
		{
			get { return Localizer.Get(nameof(GeneralPreferencesViewControllerTitle)); }
		}

		/// <summary>
		/// What the general preferences hold.
		/// </summary>
		internal static string GeneralPreferencesViewControllerDescription
		{
			get { return Localizer.Get(nameof(GeneralPreferencesViewControllerDescription)); }
		}

		/// <summary>
		/// What the units preferences hold.
		/// </summary>
		internal static string UnitsViewControllerDescription
		{
			get { return Localizer.Get(nameof(UnitsViewControllerDescription)); }
		}

		/// <summary>
		/// What the communications preferences hold.
		/// </summary>
		internal static string CommunicationsViewControllerDescription
		{
			get { return Localizer.Get(nameof(CommunicationsViewControllerDescription)); }
		}

		/// <summary>
		/// Title of the advanced preferences screen.
		/// </summary>
		internal static string AdvancedPreferencesViewControllerTitle
		{
			get { return Localizer.Get(nameof(AdvancedPreferencesViewControllerTitle)); }
		}

		/// <summary>
		/// What the advanced preferences hold.
		/// </summary>
		internal static string AdvancedPreferencesViewControllerDescription
		{
			get { return Localizer.Get(nameof(AdvancedPreferencesViewControllerDescription)); }
		}

		/// <summary>
		/// Title of a button that closes without a choice.
		/// </summary>
		internal static string GeneralCancelButtonTitle
		{
			get { return Localizer.Get(nameof(GeneralCancelButtonTitle)); }
		}

		/// <summary>
		/// Title of the trouble code definition screen.
		/// </summary>
		internal static string TroubleCodeDefinitionViewTitle
		{
			get { return Localizer.Get(nameof(TroubleCodeDefinitionViewTitle)); }
		}

		/// <summary>
		/// Description of a trouble code whose type is not known.
		/// </summary>
		internal static string TroubleCodeTypeDescriptionUnknown
		{
			get { return Localizer.Get(nameof(TroubleCodeTypeDescriptionUnknown)); }
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// The text of the key.
		/// </summary>
		internal static string Get(string key)
		{
			return Localizer.Get(key);
		}

		#endregion
	}
}
