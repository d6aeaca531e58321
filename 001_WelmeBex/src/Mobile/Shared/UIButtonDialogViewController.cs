using System;
using MonoTouch.Dialog;
using UIKit;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Shared
{
	/// <summary>
	/// A dialog screen with buttons under its rows: Cancel, a second button (Help), and Connect (hidden until a
	/// screen shows it). A screen closes itself with <see cref="OnDismissWithButtonIndex"/>, saying which button
	/// closed it.
	/// </summary>
	public class UIButtonDialogViewController : DialogViewController
	{
		/// <summary>
		/// Creates the screen, with no rows yet and its buttons.
		/// </summary>
		public UIButtonDialogViewController()
			: base((RootElement)null)
		{
			this.CancelButton = CreateButton(Localizer.Get("Cancel"));
			this.SecondButton = CreateButton(Localizer.Get("Help"));
			this.ConnectButton = CreateButton(Localizer.Get("Connect"));
			this.ConnectButton.Hidden = true;
			this.buttons.AddSubview(this.CancelButton);
			this.buttons.AddSubview(this.SecondButton);
			this.buttons.AddSubview(this.ConnectButton);
		}

		private readonly UIView buttons = new UIView();
		private UIButton communicationButton;
		private UIButton addVehicleButton;
		private UIButton okButton;

		/// <summary>
		/// Raised when the screen closes itself, with the index of the button that closed it.
		/// </summary>
		public event EventHandler<UIButtonEventArgs> DismissedWithButtonIndex;

		/// <summary>
		/// The button that closes the screen without acting.
		/// </summary>
		protected UIButton CancelButton { get; }

		/// <summary>
		/// The screen's second button (Help).
		/// </summary>
		protected UIButton SecondButton { get; }

		/// <summary>
		/// The button that connects; hidden until the screen shows it.
		/// </summary>
		protected UIButton ConnectButton { get; }

		/// <summary>
		/// The button that starts communicating; made (and put under the rows) when a screen first uses it.
		/// </summary>
		protected UIButton CommunicationButton
		{
			get { return this.addButton(ref this.communicationButton, "Communication", false); }
		}

		/// <summary>
		/// The button that adds the vehicle shown; made (and put under the rows) when a screen first uses it.
		/// </summary>
		protected UIButton AddVehicleButton
		{
			get { return this.addButton(ref this.addVehicleButton, "Add Vehicle", false); }
		}

		/// <summary>
		/// The button that accepts the choice; made when a screen first uses it, hidden until the screen shows it.
		/// </summary>
		protected UIButton OkButton
		{
			get { return this.addButton(ref this.okButton, "OK", true); }
		}

		/// <summary>
		/// The app's screens, for messages and the app's vehicles.
		/// </summary>
		internal ViewModel ViewModel
		{
			get { return ViewModel.Instance; }
		}

		/// <summary>
		/// Puts the buttons under the rows.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			this.TableView.TableFooterView = this.buttons;
		}

		/// <summary>
		/// Tells <see cref="DismissedWithButtonIndex"/> which button closed the screen, and closes it.
		/// </summary>
		protected void OnDismissWithButtonIndex(UIButtonEventArgs e)
		{
			EventHandler<UIButtonEventArgs> handler = this.DismissedWithButtonIndex;
			if (handler != null)
				handler(this, e);
			this.DismissViewController(true, null);
		}

		private UIButton addButton(ref UIButton button, string title, bool hidden)
		{
			if (button == null)
			{
				button = CreateButton(Localizer.S(title));
				button.Hidden = hidden;
				this.buttons.AddSubview(button);
			}
			return button;
		}

		private static UIButton CreateButton(string title)
		{
			UIButton button = new UIButton(UIButtonType.Custom);
			button.SetTitle(title, UIControlState.Normal);
			return button;
		}
	}
}
