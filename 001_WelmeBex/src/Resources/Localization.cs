namespace WelmeBex.Resources
{
	/// <summary>
	/// General texts of the diagnostics screens, in the language of the user interface.
	/// Each text is looked up under its property's name.
	/// </summary>
	public static class Localization
	{
		/// <summary>
		/// The choice of the standard (generic OBD-II) codes among the modules.
		/// </summary>
		public static string GenericOBD2SelectText
		{
			get { return Localizer.Get(nameof(GenericOBD2SelectText)); }
		}

		/// <summary>
		/// Footer of the module choice.
		/// </summary>
		public static string NotSureSelectDefault
		{
			get { return Localizer.Get(nameof(NotSureSelectDefault)); }
		}

		/// <summary>
		/// Header of the module choice.
		/// </summary>
		public static string AddModulesSectionTitle
		{
			get { return Localizer.Get(nameof(AddModulesSectionTitle)); }
		}

		/// <summary>
		/// Title of the menu button.
		/// </summary>
		public static string MenuButtonTitle
		{
			get { return Localizer.Get(nameof(MenuButtonTitle)); }
		}

		/// <summary>
		/// Shown while the app checks whether the engine runs.
		/// </summary>
		public static string CheckingForEngineRunning
		{
			get { return Localizer.Get(nameof(CheckingForEngineRunning)); }
		}

		/// <summary>
		/// Error when the vehicle cannot keep the clear in its memory.
		/// </summary>
		public static string NandNvolnotInPlaceMessage
		{
			get { return Localizer.Get(nameof(NandNvolnotInPlaceMessage)); }
		}

		/// <summary>
		/// Title of the OK button.
		/// </summary>
		public static string OkButtonTitle
		{
			get { return Localizer.Get(nameof(OkButtonTitle)); }
		}
	}
}
