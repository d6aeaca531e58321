namespace WelmeBex.Resources
{
	/// <summary>
	/// Texts of the trouble codes screen, in the language of the user interface.
	/// Each text is looked up under its property's name.
	/// </summary>
	public static class TroubleCodesView_Strings
	{
		/// <summary>
		/// Title of the screen.
		/// </summary>
		public static string ViewTitle
		{
			get { return Localizer.Get(nameof(ViewTitle)); }
		}

		/// <summary>
		/// Title of the button that clears the codes.
		/// </summary>
		public static string ClearCodesButtonTitle
		{
			get { return Localizer.Get(nameof(ClearCodesButtonTitle)); }
		}

		/// <summary>
		/// What the clear button does, for VoiceOver.
		/// </summary>
		public static string ClearCodesButtonAccessibilityHint
		{
			get { return Localizer.Get(nameof(ClearCodesButtonAccessibilityHint)); }
		}

		/// <summary>
		/// Shown while the codes of the chosen kinds are read.
		/// </summary>
		public static string MonitoringProgramMessageAfterSelection
		{
			get { return Localizer.Get(nameof(MonitoringProgramMessageAfterSelection)); }
		}

		/// <summary>
		/// Warning before the historical codes are cleared with the engine running; {device connection name} stands for the adapter.
		/// </summary>
		public static string ClearHistoricalCodesWarnBody
		{
			get { return Localizer.Get(nameof(ClearHistoricalCodesWarnBody)); }
		}

		/// <summary>
		/// Second warning before the historical codes are cleared with the engine running.
		/// </summary>
		public static string ClearHistoricalCodesWarnOBD2Body
		{
			get { return Localizer.Get(nameof(ClearHistoricalCodesWarnOBD2Body)); }
		}

		/// <summary>
		/// Comes before the modules' refusals when a clear was not complete.
		/// </summary>
		public static string NonfatalNSEsFoundMessage
		{
			get { return Localizer.Get(nameof(NonfatalNSEsFoundMessage)); }
		}
	}
}
