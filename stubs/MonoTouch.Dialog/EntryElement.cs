// Stand-in of the MonoTouch.Dialog library: EntryElement, a row with a text field.
using System;
using UIKit;

namespace MonoTouch.Dialog
{
	/// <summary>
	/// A row with a caption and a text field; typing in the field sets Value and raises Changed.
	/// </summary>
	public class EntryElement : Element
	{
		string value;
		UITextField textField;

		/// <summary>
		/// Creates an empty entry without a caption.
		/// </summary>
		public EntryElement() : base(null)
		{
		}

		/// <summary>
		/// A row with a caption and a text field holding the value, with the placeholder shown while it is empty.
		/// </summary>
		public EntryElement(string caption, string placeholder, string value) : base(caption)
		{
			Placeholder = placeholder;
			this.value = value;
		}

		/// <summary>
		/// The keyboard the field brings up.
		/// </summary>
		/// <summary>
		/// A row with a text field, its text hidden when it is a password.
		/// </summary>
		public EntryElement(string caption, string placeholder, string value, bool isPassword) : this(caption, placeholder, value)
		{
			IsPassword = isPassword;
		}

		public bool IsPassword { get; set; }

		public UITextAlignment TextAlignment { get; set; }

		public UIKeyboardType KeyboardType { get; set; }

		/// <summary>
		/// Which letters the field capitalizes by itself.
		/// </summary>
		public UITextAutocapitalizationType AutocapitalizationType { get; set; }

		/// <summary>
		/// The text the field shows while it is empty.
		/// </summary>
		public string Placeholder { get; set; }

		/// <summary>
		/// The text entered.
		/// </summary>
		public string Value
		{
			get { return value; }
			set
			{
				this.value = value;
				if (textField != null)
				{
					textField.Text = value;
				}
			}
		}

		/// <summary>
		/// Raised when the user changes the text.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Called when the user starts editing.
		/// </summary>
		protected virtual void OnEntryStarted()
		{
		}

		/// <summary>
		/// Called when the user ends editing.
		/// </summary>
		protected virtual void OnEntryEnded()
		{
		}

		/// <summary>
		/// The cell: the caption and a text field holding the value.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tv)
		{
			UITableViewCell cell = base.GetCell(tv);
			detachField();
			textField = new UITextField();
			textField.Text = value;
			textField.Placeholder = Placeholder;
			textField.Started += handleStarted;
			textField.EditingChanged += handleEditingChanged;
			textField.Ended += handleEnded;
			cell.ContentView.AddSubview(textField);
			return cell;
		}

		/// <summary>
		/// Lets go of the text field.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				detachField();
			}
			base.Dispose(disposing);
		}

		void detachField()
		{
			if (textField != null)
			{
				textField.Started -= handleStarted;
				textField.EditingChanged -= handleEditingChanged;
				textField.Ended -= handleEnded;
				textField = null;
			}
		}

		void handleStarted(object sender, EventArgs e)
		{
			OnEntryStarted();
		}

		void handleEditingChanged(object sender, EventArgs e)
		{
			string text = ((UITextField)sender).Text;
			if (text == value)
			{
				return;
			}
			value = text;
			EventHandler handler = Changed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		void handleEnded(object sender, EventArgs e)
		{
			OnEntryEnded();
		}
	}
}
