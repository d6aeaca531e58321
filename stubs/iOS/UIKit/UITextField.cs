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
		/// Does what typing would: starts editing, replaces the text and ends editing.
		/// </summary>
		internal void Type(string text)
		{
			raise(Started);
			Text = text;
			raise(EditingChanged);
			raise(Ended);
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
