// Stand-in of iOS's UIKit.UIActionSheet (host): an old-style list of choices shown over a view.
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A list of choices. ShowInView puts it over the screen; tapping a button runs the handler
	/// given with it and raises Clicked and WillDismiss with its index.
	/// </summary>
	public class UIActionSheet : UIView
	{
		readonly List<string> buttons = new List<string>();
		readonly Dictionary<nint, Action> handlers = new Dictionary<nint, Action>();

		/// <summary>
		/// Creates a sheet without a title or buttons.
		/// </summary>
		public UIActionSheet() : this((string)null)
		{
		}

		/// <summary>
		/// Creates a sheet with a title and no buttons.
		/// </summary>
		public UIActionSheet(string title)
		{
			Title = title;
			CancelButtonIndex = -1;
		}

		/// <summary>
		/// Creates a sheet: the destructive button (if any) first, then the other buttons, then
		/// the cancel button (if any).
		/// </summary>
		public UIActionSheet(string title, NSObject del, string cancelTitle, string destroy, params string[] other) : this(title)
		{
			if (destroy != null)
			{
				AddButton(destroy);
			}
			if (other != null)
			{
				foreach (string button in other)
				{
					if (button != null)
					{
						AddButton(button);
					}
				}
			}
			if (cancelTitle != null)
			{
				CancelButtonIndex = AddButton(cancelTitle);
			}
		}

		/// <summary>
		/// The title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The index of the cancel button, or -1.
		/// </summary>
		public nint CancelButtonIndex { get; set; }

		/// <summary>
		/// The number of buttons.
		/// </summary>
		public nint ButtonCount
		{
			get { return buttons.Count; }
		}

		/// <summary>
		/// The button titles, by index.
		/// </summary>
		internal string[] ButtonTitles
		{
			get { return buttons.ToArray(); }
		}

		/// <summary>
		/// Raised when the sheet is about to go, with the index of the button that made it go.
		/// </summary>
		public event EventHandler<UIButtonEventArgs> WillDismiss;

		/// <summary>
		/// Raised when a button is tapped, with its index.
		/// </summary>
		public event EventHandler<UIButtonEventArgs> Clicked;

		/// <summary>
		/// Adds a button and returns its index.
		/// </summary>
		public nint AddButton(string title)
		{
			buttons.Add(title);
			return buttons.Count - 1;
		}

		/// <summary>
		/// Adds a button whose tap runs the handler.
		/// </summary>
		public void AddButton(string title, Action handler)
		{
			handlers[AddButton(title)] = handler;
		}

		/// <summary>
		/// Puts the sheet over the screen.
		/// </summary>
		public void ShowInView(UIView view)
		{
			Host.ShowModal(this);
		}

		/// <summary>
		/// Shows the sheet from a rectangle of a view (over the screen, as ShowInView).
		/// </summary>
		public void ShowFrom(CGRect rect, UIView inView, bool animated)
		{
			Host.ShowModal(this);
		}

		/// <summary>
		/// Takes the sheet off the screen as if the button had been tapped (only when shown).
		/// </summary>
		public void DismissWithClickedButtonIndex(nint buttonIndex, bool animated)
		{
			if (!Host.IsModalShown(this))
			{
				return;
			}
			dismiss(buttonIndex);
		}

		/// <summary>
		/// Does what tapping a button does: its handler runs, Clicked, WillDismiss, the sheet goes.
		/// </summary>
		internal void Tap(nint buttonIndex)
		{
			Action handler;
			if (handlers.TryGetValue(buttonIndex, out handler) && handler != null)
			{
				handler();
			}
			EventHandler<UIButtonEventArgs> clicked = Clicked;
			if (clicked != null)
			{
				clicked(this, new UIButtonEventArgs(buttonIndex));
			}
			dismiss(buttonIndex);
		}

		void dismiss(nint buttonIndex)
		{
			EventHandler<UIButtonEventArgs> willDismiss = WillDismiss;
			if (willDismiss != null)
			{
				willDismiss(this, new UIButtonEventArgs(buttonIndex));
			}
			Host.DismissModal(this);
		}
	}
}
