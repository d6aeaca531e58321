using System;
using UIKit;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Basecode.Elements
{
	/// <summary>
	/// Flies a panel up over a screen, with Done and Cancel buttons that close it and tell the caller which
	/// was tapped.
	/// </summary>
	public sealed class FlyingUpManager : IDisposable
	{
		private UIViewController parentController;

		/// <summary>
		/// A manager for a panel over the screen of parentController.
		/// </summary>
		public FlyingUpManager(UIViewController parentController)
		{
			this.parentController = parentController;
			this.AppearingChildViewController = new UIViewController();
		}

		/// <summary>
		/// The panel that flies up; its view holds what the panel shows.
		/// </summary>
		public UIViewController AppearingChildViewController { get; }

		/// <summary>
		/// Runs (with whether it was animated) when the user taps Done.
		/// </summary>
		public Action<bool> Completion { get; set; }

		/// <summary>
		/// Runs (with whether it was animated) when the user taps Cancel.
		/// </summary>
		public Action<bool> Cancelation { get; set; }

		/// <summary>
		/// Shows the panel over the screen, in a bar with Cancel and Done.
		/// </summary>
		public void Show(bool animated)
		{
			UIViewController panel = this.AppearingChildViewController;
			Action<bool> completion = this.Completion;
			Action<bool> cancelation = this.Cancelation;
			panel.NavigationItem.LeftBarButtonItem = new UIBarButtonItem(DynamicText.Cancel, UIBarButtonItemStyle.Plain, (sender, e) => close(panel, cancelation, animated));
			panel.NavigationItem.RightBarButtonItem = new UIBarButtonItem(DynamicText.Done, UIBarButtonItemStyle.Done, (sender, e) => close(panel, completion, animated));
			this.parentController.PresentViewController(new UINavigationController(panel), animated, null);
		}

		/// <summary>
		/// Lets go of the screen; a panel shown stays until the user closes it.
		/// </summary>
		public void Dispose()
		{
			this.parentController = null;
		}

		private static void close(UIViewController panel, Action<bool> answer, bool animated)
		{
			panel.NavigationController.DismissViewController(animated, null);
			if (answer != null)
				answer(animated);
		}
	}
}
