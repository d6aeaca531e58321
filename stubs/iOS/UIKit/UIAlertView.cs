// Stand-in of iOS's UIKit.UIAlertView (host): an old-style alert; Show puts it on the screen.
using System;
using System.Collections.Generic;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// An alert with buttons. Show puts it over the screen; tapping a button raises Clicked and
	/// then Dismissed with its index.
	/// </summary>
	public class UIAlertView : UIView
	{
		readonly List<string> buttons = new List<string>();

		/// <summary>
		/// Creates an alert without buttons.
		/// </summary>
		public UIAlertView()
		{
			CancelButtonIndex = -1;
			FirstOtherButtonIndex = -1;
		}

		/// <summary>
		/// Creates an alert: the cancel button (if any) is index 0, the other buttons follow.
		/// </summary>
		public UIAlertView(string title, string message, NSObject del, string cancelButtonTitle, params string[] otherButtons) : this()
		{
			Title = title;
			Message = message;
			if (cancelButtonTitle != null)
			{
				CancelButtonIndex = AddButton(cancelButtonTitle);
			}
			if (otherButtons != null)
			{
				foreach (string button in otherButtons)
				{
					if (button != null)
					{
						nint index = AddButton(button);
						FirstOtherButtonIndex = FirstOtherButtonIndex < 0 ? index : FirstOtherButtonIndex;
					}
				}
			}
		}

		/// <summary>
		/// The defaults set for all alert views.
		/// </summary>
		public static new UIViewAppearance Appearance { get; } = new UIViewAppearance();

		/// <summary>
		/// The title.
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// The text under the title.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// Whether the alert asks for text: with PlainTextInput it has one text field.
		/// </summary>
		public UIAlertViewStyle AlertViewStyle
		{
			get { return style; }
			set
			{
				style = value;
				TextFields = value == UIAlertViewStyle.PlainTextInput ? new[] { new UITextField() } : new UITextField[0];
			}
		}

		UIAlertViewStyle style;

		/// <summary>
		/// The alert's text fields.
		/// </summary>
		internal UITextField[] TextFields { get; private set; } = new UITextField[0];

		/// <summary>
		/// The text field at the index.
		/// </summary>
		public UITextField GetTextField(nint textFieldIndex)
		{
			return TextFields[(int)textFieldIndex];
		}

		/// <summary>
		/// The index of the cancel button, or -1.
		/// </summary>
		public nint CancelButtonIndex { get; private set; }

		/// <summary>
		/// The index of the first button after the cancel button, or -1.
		/// </summary>
		public nint FirstOtherButtonIndex { get; private set; }

		/// <summary>
		/// The button titles, by index.
		/// </summary>
		internal string[] ButtonTitles
		{
			get { return buttons.ToArray(); }
		}

		/// <summary>
		/// Raised when a button is tapped.
		/// </summary>
		public event EventHandler<UIButtonEventArgs> Clicked;

		/// <summary>
		/// Raised once the alert is gone.
		/// </summary>
		public event EventHandler<UIButtonEventArgs> Dismissed;

		/// <summary>
		/// Adds a button and returns its index.
		/// </summary>
		public nint AddButton(string title)
		{
			buttons.Add(title);
			return buttons.Count - 1;
		}

		/// <summary>
		/// Puts the alert over the screen.
		/// </summary>
		public void Show()
		{
			Host.ShowModal(this);
		}

		/// <summary>
		/// Takes the alert off the screen as if the button was tapped, without raising Clicked: Dismissed.
		/// </summary>
		public void DismissWithClickedButtonIndex(nint index, bool animated)
		{
			if (!Host.IsModalShown(this))
			{
				return;
			}
			Host.DismissModal(this);
			EventHandler<UIButtonEventArgs> dismissed = Dismissed;
			if (dismissed != null)
			{
				dismissed(this, new UIButtonEventArgs(index));
			}
		}

		/// <summary>
		/// Does what tapping a button does: Clicked, the alert goes, Dismissed.
		/// </summary>
		internal void Tap(nint buttonIndex)
		{
			UIButtonEventArgs e = new UIButtonEventArgs(buttonIndex);
			EventHandler<UIButtonEventArgs> clicked = Clicked;
			if (clicked != null)
			{
				clicked(this, e);
			}
			Host.DismissModal(this);
			EventHandler<UIButtonEventArgs> dismissed = Dismissed;
			if (dismissed != null)
			{
				dismissed(this, e);
			}
		}
	}
}
