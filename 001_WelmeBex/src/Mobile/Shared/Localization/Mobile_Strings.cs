using WelmeBex.Resources;

namespace WelmeBex.Mobile.Shared.Localization
{
	/// <summary>
	/// Texts of the vehicle management's dialogs, in the language of the user interface.
	/// </summary>
	internal static class Mobile_Strings
	{
		#region Internal properties

		/// <summary>
		/// The message shown while the vehicle's supported parameters are found.
		/// </summary>
		internal static string DialogMessageChecking
		{
			get { return Localizer.S("Checking which parameters the vehicle supports..."); }
		}

		/// <summary>
		/// The title of the message that the diagnostic database does not fit the app.
		/// </summary>
		internal static string InvalidDatabaseMessageTitle
		{
			get { return Localizer.S("Invalid Database"); }
		}

		/// <summary>
		/// The message that the diagnostic database does not fit the app.
		/// </summary>
		internal static string InvalidDatabaseMessage
		{
			get { return Localizer.S("The diagnostic database does not fit this version of the app."); }
		}

		/// <summary>
		/// The title of the message that the vehicle could not be found by itself.
		/// </summary>
		internal static string UnableToAutoDetectVehicleTitle
		{
			get { return Localizer.S("Unable to Detect Vehicle"); }
		}

		/// <summary>
		/// The message that the vehicle could not be found by itself: its VIN could not be read safely.
		/// </summary>
		internal static string UnableToAutoDetectVehicleMessage
		{
			get { return Localizer.S("The VIN could not be read safely, so the vehicle could not be detected by itself."); }
		}

		#endregion
	}
}
