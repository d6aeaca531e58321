using System;
using MonoTouch.Dialog;
using UIKit;
using WelmeBex.Resources;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	public class BaseDialogViewController : DialogViewController
	{
		/// <summary>
		/// Starts with no root; subclasses set Root in their setup.
		/// </summary>
		public BaseDialogViewController ()
			: base ((RootElement)null)
		{
		}

		/// <summary>
		/// Starts with the given root.
		/// </summary>
		public BaseDialogViewController (RootElement root)
			: base (root)
		{
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			UITableView tableView = TableView;

			// Footer height 0 removes the gap below each section.
			if (tableView != null)
				tableView.SectionFooterHeight = 0.0f;
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
		}

		public override void ViewDidDisappear(bool animated)
		{
			base.ViewDidDisappear(animated);
		}

        /// <summary>
        /// Each call sends new args with DisposeRootElement false, so ViewClosed handlers dispose
        /// the root themselves.
        /// </summary>
        public void NotifyViewClosing () {
            ViewClosingEventArgs e = new ViewClosingEventArgs ();
            OnViewClosing (e);
        }

        public void NotifyViewClosed ()
        {
            ViewClosingEventArgs e = new ViewClosingEventArgs();
            OnViewClosed(e);
        }

        public event EventHandler<ViewClosingEventArgs> ViewClosing;

        /// <summary>
        /// Copies the handler to a local so it is not cleared between the null check and the call.
        /// </summary>
        protected void OnViewClosing(ViewClosingEventArgs e) {
            EventHandler<ViewClosingEventArgs> handler = ViewClosing;

            if (handler != null) {
                handler (this, e);
            }
        }

        public event EventHandler<ViewClosingEventArgs> ViewClosed;

        protected void OnViewClosed(ViewClosingEventArgs e)
        {
            EventHandler<ViewClosingEventArgs> handler = ViewClosed;

            if (handler != null)
            {
                handler(this, e);
            }
        }

		public void SetRootToNull ()
		{
			Root = null;
		}

		/// <summary>
		/// The Done button, below the dialog; created on first use.
		/// </summary>
		public UIButton DoneButton
		{
			get { return doneButton ?? (doneButton = addFooterButton(DynamicText.Done)); }
		}

		/// <summary>
		/// The second button (Home: back to the first screen), below the dialog; created on first use.
		/// </summary>
		public UIButton SecondButton
		{
			get { return secondButton ?? (secondButton = addFooterButton(Localizer.S("Home"))); }
		}

		/// <summary>
		/// The Next button (Next or Done: on to the next page of a series, or the end), below the dialog; created on
		/// first use.
		/// </summary>
		public UIButton NextButton
		{
			get { return nextButton ?? (nextButton = addFooterButton(Localizer.S("Next"))); }
		}

		/// <summary>
		/// The Cancel button, below the dialog; created on first use.
		/// </summary>
		public UIButton CancelButton
		{
			get { return cancelButton ?? (cancelButton = addFooterButton(DynamicText.Cancel)); }
		}

		/// <summary>
		/// The vehicle the screen shows; unless one is set, the vehicle the scan tool is connected to when the
		/// screen first asks (the screen keeps it, so it unsubscribes from the vehicle it subscribed to).
		/// </summary>
		public Vehicle Vehicle
		{
			get { return vehicle ?? (vehicle = VehicleManager.DefaultVehicle); }
			set { vehicle = value; }
		}

		/// <summary>
		/// Raised when the menu button that <see cref="AddMenuButton"/> puts in the navigation bar is tapped.
		/// </summary>
		public event EventHandler MenuButtonClicked;

		/// <summary>
		/// Puts the menu button at the left of the navigation bar.
		/// </summary>
		protected void AddMenuButton()
		{
			NavigationItem.LeftBarButtonItem = new UIBarButtonItem(ImageLoader.LoadUiImage("Menu"), UIBarButtonItemStyle.Plain, (sender, e) =>
			{
				EventHandler handler = MenuButtonClicked;
				if (handler != null)
					handler(this, EventArgs.Empty);
			});
		}

		/// <summary>
		/// The text of the string key in the language of the user interface; the translation of the English
		/// text when no table has the key.
		/// </summary>
		protected internal static string GetTranslation(string key, string text)
		{
			string translation = Localizer.Get(key);
			return translation == key ? Localizer.S(text) : translation;
		}

		private UIButton doneButton;
		private UIButton secondButton;
		private UIButton nextButton;
		private UIButton cancelButton;
		private Vehicle vehicle;

		private UIButton addFooterButton(string title)
		{
			if (TableView.TableFooterView == null)
				TableView.TableFooterView = new UIView();
			UIButton button = new UIButton();
			button.SetTitle(title, UIControlState.Normal);
			TableView.TableFooterView.AddSubview(button);
			return button;
		}
	}
}
