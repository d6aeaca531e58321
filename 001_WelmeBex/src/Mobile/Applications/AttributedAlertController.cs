using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// An alert of the app's own making: its title and message over a stack of buttons that the caller adds.
	/// </summary>
	internal sealed class AttributedAlertController : UIViewController
	{
		#region Initialization

		private AttributedAlertController()
		{
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// The stack the alert's title, message and buttons are laid out in, top to bottom.
		/// </summary>
		internal UIStackView StackView { get; } = new UIStackView();

		#endregion

		#region Internal methods

		/// <summary>
		/// An alert with the title and message (shown when not empty).
		/// </summary>
		internal static AttributedAlertController Create(string title, string message)
		{
			AttributedAlertController alert = new AttributedAlertController { Title = title };
			alert.StackView.AddArrangedSubview(new UILabel { Text = title });
			if (!string.IsNullOrEmpty(message))
				alert.StackView.AddArrangedSubview(new UILabel { Text = message, Lines = 0 });
			alert.View.AddSubview(alert.StackView);
			return alert;
		}

		/// <summary>
		/// A button with the title that runs tapped; the caller puts it in the stack.
		/// </summary>
		internal UIButton AddButton(string title, EventHandler tapped)
		{
			UIButton button = new UIButton(UIButtonType.Custom);
			button.SetTitle(title, UIControlState.Normal);
			button.TouchUpInside += tapped;
			return button;
		}

		#endregion
	}
}
