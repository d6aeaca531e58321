// Stand-in of iOS's UIKit.UIAlertAction (host): a button of an alert controller and its handler.
using System;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A button of an alert or action sheet.
	/// </summary>
	public class UIAlertAction : NSObject
	{
		UIAlertAction(string title, UIAlertActionStyle style, Action<UIAlertAction> handler)
		{
			Title = title;
			Style = style;
			Handler = handler;
		}

		/// <summary>
		/// Creates the action; the handler runs when it is tapped.
		/// </summary>
		public static UIAlertAction Create(string title, UIAlertActionStyle style, Action<UIAlertAction> handler)
		{
			return new UIAlertAction(title, style, handler);
		}

		/// <summary>
		/// The button's title.
		/// </summary>
		public string Title { get; private set; }

		/// <summary>
		/// The kind of button.
		/// </summary>
		public UIAlertActionStyle Style { get; private set; }

		/// <summary>
		/// What runs when the button is tapped.
		/// </summary>
		internal Action<UIAlertAction> Handler { get; private set; }
	}
}
