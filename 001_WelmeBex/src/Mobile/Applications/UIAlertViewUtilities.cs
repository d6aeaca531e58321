namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Sizes used to lay out the text of alerts and status views.
	/// </summary>
	public static class UIAlertViewUtilities
	{
		/// <summary>
		/// The width (points) a status letter is expected to take in portrait, with the system font.
		/// </summary>
		public const float ExpectedIOS7StatusLetterWidthPortrait = 8f;
	}
}
