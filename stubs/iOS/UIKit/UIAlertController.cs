// Stand-in of iOS's UIKit.UIAlertController (host): an alert or action sheet with actions and text fields.
using System;
using System.Collections.Generic;

namespace UIKit
{
	/// <summary>
	/// An alert or action sheet, shown by presenting it. Tapping an action dismisses the alert and
	/// then runs the action's handler.
	/// </summary>
	public class UIAlertController : UIViewController
	{
		readonly List<UIAlertAction> actions = new List<UIAlertAction>();
		readonly List<UITextField> textFields = new List<UITextField>();
		UIPopoverPresentationController popoverPresentationController;

		UIAlertController()
		{
		}

		/// <summary>
		/// Creates an alert or action sheet.
		/// </summary>
		public static UIAlertController Create(string title, string message, UIAlertControllerStyle preferredStyle)
		{
			UIAlertController controller = new UIAlertController();
			controller.Title = title;
			controller.Message = message;
			controller.PreferredStyle = preferredStyle;
			return controller;
		}

		/// <summary>
		/// The text under the title.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// Alert or action sheet.
		/// </summary>
		internal UIAlertControllerStyle PreferredStyle { get; private set; }

		/// <summary>
		/// The actions, in the order added.
		/// </summary>
		public UIAlertAction[] Actions
		{
			get { return actions.ToArray(); }
		}

		/// <summary>
		/// The action the return key would pick.
		/// </summary>
		public UIAlertAction PreferredAction { get; set; }

		/// <summary>
		/// The text fields, in the order added.
		/// </summary>
		public UITextField[] TextFields
		{
			get { return textFields.ToArray(); }
		}

		/// <summary>
		/// Where an action sheet points when shown as a popover: on a pad only, else null.
		/// </summary>
		public UIPopoverPresentationController PopoverPresentationController
		{
			get
			{
				if (PreferredStyle != UIAlertControllerStyle.ActionSheet || UIDevice.CurrentDevice.UserInterfaceIdiom != UIUserInterfaceIdiom.Pad)
				{
					return null;
				}
				return popoverPresentationController ?? (popoverPresentationController = new UIPopoverPresentationController());
			}
		}

		/// <summary>
		/// Adds an action.
		/// </summary>
		public void AddAction(UIAlertAction action)
		{
			actions.Add(action);
		}

		/// <summary>
		/// Adds a text field, letting the handler set it up.
		/// </summary>
		public void AddTextField(Action<UITextField> configurationHandler)
		{
			UITextField textField = new UITextField();
			textFields.Add(textField);
			if (configurationHandler != null)
			{
				configurationHandler(textField);
			}
		}

		/// <summary>
		/// Does what tapping the action does: dismisses the alert, then runs the handler.
		/// </summary>
		internal void Tap(UIAlertAction action)
		{
			DismissViewController(true, null);
			if (action.Handler != null)
			{
				action.Handler(action);
			}
		}
	}
}
