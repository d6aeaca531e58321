// Stand-in of iOS's UIKit.UITextField (host): a one-line text entry holding its text.
using System;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A field the user types one line of text into.
	/// </summary>
	public class UITextField : UIControl
	{
		/// <summary>
		/// Creates an empty field.
		/// </summary>
		public UITextField()
		{
		}

		/// <summary>
		/// Creates an empty field with its frame.
		/// </summary>
		public UITextField(CGRect frame) : base(frame)
		{
		}

		/// <summary>
		/// The text in the field.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// The hint shown while the field is empty.
		/// </summary>
		public string Placeholder { get; set; }

		/// <summary>
		/// The colour of the text.
		/// </summary>
		public UIColor TextColor { get; set; }
		/// The view shown above the keyboard while the field is edited.
		/// </summary>
		public new UIView InputAccessoryView { get; set; }

		/// <summary>
		/// The font of the text.
		/// </summary>
		public UIFont Font { get; set; } = UIFont.SystemFontOfSize(UIFont.LabelFontSize);

		/// <summary>
		/// How the text is aligned.
		/// </summary>
		public UITextAlignment TextAlignment { get; set; }

		/// <summary>
		/// The keyboard shown for the field.
		/// </summary>
		public UIKeyboardType KeyboardType { get; set; }

		/// <summary>
		/// Whether typing is corrected.
		/// </summary>
		public UITextAutocorrectionType AutocorrectionType { get; set; }

		/// <summary>
		/// The border drawn around the field.
		/// </summary>
		public UITextBorderStyle BorderStyle { get; set; }

		/// <summary>
		/// A view shown at the field's left.
		/// </summary>
		public UIView LeftView { get; set; }

		/// <summary>
		/// When the left view is shown.
		/// </summary>
		public UITextFieldViewMode LeftViewMode { get; set; }

		/// <summary>
		/// Asked whether the return key ends editing.
		/// </summary>
		public Func<UITextField, bool> ShouldReturn { get; set; }

		/// <summary>
		/// Ends editing (the host has no keyboard to hide); whether it did.
		/// </summary>
		public bool ResignFirstResponder()
		{
			return true;
		}

		/// <summary>
		/// Raised when editing starts.
		/// </summary>
		public event EventHandler Started;

		/// <summary>
		/// Raised when the user changes the text.
		/// </summary>
		public event EventHandler EditingChanged;

		/// <summary>
		/// Raised when editing ends.
		/// </summary>
		public event EventHandler Ended;

		/// <summary>
		/// Raised when editing ends, as the control's event.
		/// </summary>
		public event EventHandler EditingDidEnd;

		/// <summary>
		/// Does what typing would: starts editing, replaces the text and ends editing.
		/// </summary>
		internal void Type(string text)
		{
			raise(Started);
			Text = text;
			raise(EditingChanged);
			raise(Ended);
			raise(EditingDidEnd);
		}

		void raise(EventHandler handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
