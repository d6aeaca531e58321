namespace WelmeBex.Resources
{
	/// <summary>
	/// Names of the kinds of trouble codes, in the language of the user interface.
	/// Each text is looked up under its property's name.
	/// </summary>
	public static class TroubleCodes_Strings
	{
		/// <summary>
		/// The current codes (confirmed and pending).
		/// </summary>
		public static string CurrentTroubleCodes
		{
			get { return Localizer.Get(nameof(CurrentTroubleCodes)); }
		}

		/// <summary>
		/// The historical codes.
		/// </summary>
		public static string HistoricalTroubleCodes
		{
			get { return Localizer.Get(nameof(HistoricalTroubleCodes)); }
		}

		/// <summary>
		/// The permanent codes.
		/// </summary>
		public static string PermanentTroubleCodes
		{
			get { return Localizer.Get(nameof(PermanentTroubleCodes)); }
		}

		/// <summary>
		/// Codes set one engine run or more ago.
		/// </summary>
		public static string OneEngineRunOrMore
		{
			get { return Localizer.Get(nameof(OneEngineRunOrMore)); }
		}

		/// <summary>
		/// Codes set with no engine run since the codes were cleared.
		/// </summary>
		public static string NoEngineRunsSinceCodesCleared
		{
			get { return Localizer.Get(nameof(NoEngineRunsSinceCodesCleared)); }
		}
	}
}
