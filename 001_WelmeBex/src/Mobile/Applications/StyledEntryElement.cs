using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A text field row of the app's forms.
	/// </summary>
	public class StyledEntryElement : EntryElement
	{
		/// <summary>
		/// A row with its caption, the placeholder shown while it is empty, and its text.
		/// </summary>
		public StyledEntryElement(string caption, string placeholder, string value) : base(caption, placeholder, value)
		{
		}
	}

	/// <summary>
	/// A text field row of the app's forms for text of several lines.
	/// </summary>
	public class StyledMultilineEntryElement : StyledEntryElement
	{
		/// <summary>
		/// A row with its caption, the placeholder shown while it is empty, and its text.
		/// </summary>
		public StyledMultilineEntryElement(string caption, string placeholder, string value) : base(caption, placeholder, value)
		{
		}
	}
}
