using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The root of the app's dialog screens: their sections, under the screen's caption.
	/// </summary>
	public class BaseRootElement : RootElement
	{
		/// <summary>
		/// Creates an empty root with the caption.
		/// </summary>
		public BaseRootElement(string caption)
			: base(caption)
		{
		}
	}
}
