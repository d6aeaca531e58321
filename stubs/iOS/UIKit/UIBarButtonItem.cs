// Stand-in of iOS's UIKit.UIBarButtonItem (host): a button in a navigation bar or toolbar.
using System;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A button in a bar: a title, an image, a built-in kind or a custom view. A tap raises
	/// Clicked (or, for a custom button view, that button's TouchUpInside).
	/// </summary>
	public class UIBarButtonItem : NSObject
	{
		/// <summary>
		/// A button showing an image.
		/// </summary>
		public UIBarButtonItem(UIImage image, UIBarButtonItemStyle style, EventHandler handler)
		{
			Image = image;
			Style = style;
			Enabled = true;
			Clicked += handler;
		}

		/// <summary>
		/// A button showing a title.
		/// </summary>
		public UIBarButtonItem(string title, UIBarButtonItemStyle style, EventHandler handler)
		{
			Title = title;
			Style = style;
			Enabled = true;
			Clicked += handler;
		}

		/// <summary>
		/// A built-in button.
		/// </summary>
		public UIBarButtonItem(UIBarButtonSystemItem systemItem)
		{
			SystemItem = systemItem;
			Enabled = true;
		}

		/// <summary>
		/// A built-in button that raises Clicked with the handler.
		/// </summary>
		public UIBarButtonItem(UIBarButtonSystemItem systemItem, EventHandler handler) : this(systemItem)
		{
			Clicked += handler;
		}

		/// <summary>
		/// A button made of a custom view.
		/// </summary>
		public UIBarButtonItem(UIView customView)
		{
			CustomView = customView;
			Enabled = true;
		}

		/// <summary>
		/// The title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The image.
		/// </summary>
		public UIImage Image { get; set; }

		/// <summary>
		/// The look.
		/// </summary>
		public UIBarButtonItemStyle Style { get; set; }

		/// <summary>
		/// The colour of the title or image.
		/// </summary>
		public UIColor TintColor { get; set; }

		/// <summary>
		/// The custom view shown instead of a title or image.
		/// </summary>
		public UIView CustomView { get; set; }

		/// <summary>
		/// Whether the button reacts to taps.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// The built-in kind, if the button is one.
		/// </summary>
		internal UIBarButtonSystemItem? SystemItem { get; private set; }

		/// <summary>
		/// Raised when the button is tapped.
		/// </summary>
		public event EventHandler Clicked;

		/// <summary>
		/// Does what a tap does: the custom button's TouchUpInside, else Clicked.
		/// </summary>
		internal void Tap()
		{
			UIControl control = CustomView as UIControl;
			if (control != null)
			{
				if (control.Enabled)
				{
					control.SendTouchUpInside();
				}
				return;
			}
			EventHandler handler = Clicked;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
