using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A radio row in the app's style.
	/// </summary>
	public class StyledRadioElement : RadioElement
	{
		/// <summary>
		/// A row without caption.
		/// </summary>
		public StyledRadioElement() : base(string.Empty)
		{
		}
	}
}
