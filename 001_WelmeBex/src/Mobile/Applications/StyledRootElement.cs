using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The root of one of the app's forms: its caption is the form's title.
	/// </summary>
	public class StyledRootElement : RootElement
	{
		/// <summary>
		/// A root with its caption.
		/// </summary>
		public StyledRootElement(string caption) : base(caption)
		{
		}
	}
}
