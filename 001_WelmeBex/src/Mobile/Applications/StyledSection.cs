using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A section of rows in the app's style, under a caption.
	/// </summary>
	public class StyledSection : Section
	{
		/// <summary>
		/// A section under the caption.
		/// </summary>
		public StyledSection(string caption) : base(caption)
		{
		}
	}
}
