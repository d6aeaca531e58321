using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// An on/off row of the app's dialogs; the subclasses tie it to what it switches, and set its caption.
	/// </summary>
	public class StyledBooleanElement : BooleanElement
	{
		/// <summary>
		/// A row without caption, switched off.
		/// </summary>
		public StyledBooleanElement() : base(null, false)
		{
		}
	}
}
