// Stand-in of the MonoTouch.Dialog library: MultilineElement, a row whose caption wraps over as many lines as it needs.
namespace MonoTouch.Dialog
{
	/// <summary>
	/// A row showing its caption over as many lines as it needs.
	/// </summary>
	public class MultilineElement : Element
	{
		/// <summary>
		/// The row with its text.
		/// </summary>
		public MultilineElement(string caption) : base(caption)
		{
		}
	}
}
