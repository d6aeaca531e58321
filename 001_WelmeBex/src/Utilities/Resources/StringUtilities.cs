namespace WelmeBex.Utilities.Resources
{
	/// <summary>
	/// Helpers for texts shown in labels.
	/// </summary>
	public class StringUtilities
	{
		#region Private constants

		private const string EscapedLineBreak = "\\n";
		private const string LineBreak = "\n";

		#endregion

		#region Public methods

		/// <summary>
		/// Turns each escaped line break (a backslash followed by n, as a text table may hold it)
		/// into a real line break. Real line breaks already in the text are kept; null stays null.
		/// </summary>
		public string addLineBreaks(string text)
		{
			if (text == null)
				return null;

			return text.Replace(EscapedLineBreak, LineBreak);
		}

		#endregion
	}
}
