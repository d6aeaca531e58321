using WelmeBex.Resources;

namespace WelmeBex.Mobile.Resources
{
	/// <summary>
	/// Texts of the app's own controls and dialogs, in the language of the user interface. Each
	/// text is looked up under its property's name, which starts with the control it belongs to.
	/// </summary>
	public static class RS
	{
		#region Public properties

		/// <summary>
		/// Title of the button that hides the keyboard.
		/// </summary>
		public static string KeyboardButton_Title
		{
			get { return Localizer.Get(nameof(KeyboardButton_Title)); }
		}

		/// <summary>
		/// Title of the warning dialog's button that declines.
		/// </summary>
		public static string WarningDialog_No
		{
			get { return Localizer.Get(nameof(WarningDialog_No)); }
		}

		/// <summary>
		/// Title of the warning dialog's button that accepts.
		/// </summary>
		public static string WarningDialog_Yes
		{
			get { return Localizer.Get(nameof(WarningDialog_Yes)); }
		}

		/// <summary>
		/// Caption of the warning dialog's choice not to show the warning again.
		/// </summary>
		public static string WarningDialog_DontShowAgain
		{
			get { return Localizer.Get(nameof(WarningDialog_DontShowAgain)); }
		}

		#endregion
	}
}
