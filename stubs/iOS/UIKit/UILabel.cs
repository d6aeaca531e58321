// Stand-in of iOS's UIKit.UILabel (host): a label holding its text and text settings.
using System;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A view that shows text.
	/// </summary>
	public class UILabel : UIView
	{
		/// <summary>
		/// Creates an empty label.
		/// </summary>
		public UILabel()
		{
			Lines = 1;
		}

		/// <summary>
		/// Creates an empty label with its frame.
		/// </summary>
		public UILabel(CGRect frame) : base(frame)
		{
			Lines = 1;
		}

		/// <summary>
		/// The defaults set for all labels.
		/// </summary>
		public static new UIViewAppearance Appearance { get; } = new UIViewAppearance();

		/// <summary>
		/// The text shown.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// The text colour.
		/// </summary>
		public UIColor TextColor { get; set; }

		/// <summary>
		/// The font.
		/// </summary>
		public UIFont Font { get; set; } = UIFont.SystemFontOfSize(UIFont.LabelFontSize);

		/// <summary>
		/// Alignment of the text.
		/// </summary>
		public UITextAlignment TextAlignment { get; set; }

		/// <summary>
		/// How text that does not fit is cut.
		/// </summary>
		public UILineBreakMode LineBreakMode { get; set; }

		/// <summary>
		/// Most lines shown; 0 for any number.
		/// </summary>
		public nint Lines { get; set; }

		/// <summary>
		/// Whether the text shrinks to fit the label's width.
		/// </summary>
		public bool AdjustsFontSizeToFitWidth { get; set; }
	}
}
