// Stand-in of the MonoTouch.Dialog library: CellStyledStringElement, a styled row whose cell the app styles.
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A styled row, as StyledStringElement.
	/// </summary>
	public class CellStyledStringElement : StyledStringElement
	{
		/// <summary>
		/// A row with no caption yet.
		/// </summary>
		public CellStyledStringElement() : base(null)
		{
		}

		/// <summary>
		/// The font of a description in a list.
		/// </summary>
		public static UIFont ListDescriptionTextFont { get; } = UIFont.SystemFontOfSize(14);
	}
}
