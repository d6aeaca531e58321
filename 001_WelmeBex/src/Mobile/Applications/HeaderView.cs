using CoreGraphics;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A section header: a label inset from the top, with an optional line below.
	/// </summary>
	public class HeaderView : UIView
	{
		/// <summary>
		/// The header showing text.
		/// </summary>
		public HeaderView(string text)
		{
			this.Label = new UILabel { Text = text };
			this.TopLabelPadding = 8f;
			this.AddSubview(this.Label);
		}

		/// <summary>
		/// The label of the text.
		/// </summary>
		public UILabel Label { get; private set; }

		/// <summary>
		/// The space above (and below) the label.
		/// </summary>
		public float TopLabelPadding { get; private set; }

		/// <summary>
		/// Whether a line is drawn below the header.
		/// </summary>
		public bool ShowBottomLine { get; set; }
	}
}
