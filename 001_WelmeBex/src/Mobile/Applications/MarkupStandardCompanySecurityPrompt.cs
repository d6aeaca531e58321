namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The messages the app's prompts say.
	/// </summary>
	public static class MarkupStandardCompanySecurityPrompt
	{
		/// <summary>
		/// The message as the speaker says it ("Speaker says: message"); the message alone without a speaker.
		/// </summary>
		public static string DoSecureSaysMessage(string message, string speaker)
		{
			return string.IsNullOrEmpty(speaker) ? message : speaker + " says: " + message;
		}
	}
}
