namespace WelmeBex.Resources
{
	/// <summary>
	/// Texts of the app's general prompts, in the language of the user interface. Each text is
	/// looked up under its property's name.
	/// </summary>
	public static class AppResources
	{
		#region Public properties

		/// <summary>
		/// Title of the choice of the vehicle module (ECU) to talk to.
		/// </summary>
		public static string SelectEcuAddressTitle
		{
			get { return Localizer.Get(nameof(SelectEcuAddressTitle)); }
		}

		/// <summary>
		/// Title of the button that lets the adapter find the module itself.
		/// </summary>
		public static string AutoDetectButton
		{
			get { return Localizer.Get(nameof(AutoDetectButton)); }
		}

		/// <summary>
		/// Title of a button that cancels.
		/// </summary>
		public static string CancelButton
		{
			get { return Localizer.Get(nameof(CancelButton)); }
		}

		/// <summary>
		/// Subject of the mail that sends the app's log to support.
		/// </summary>
		public static string SupportLogEmailSubject
		{
			get { return Localizer.Get(nameof(SupportLogEmailSubject)); }
		}

		#endregion
	}
}
