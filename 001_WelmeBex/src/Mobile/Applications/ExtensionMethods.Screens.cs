using System;
using UIKit;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What the diagnostics screens add to their navigation bar and show while they read.
	/// </summary>
	internal static partial class ExtensionMethods
	{
		/// <summary>
		/// A built-in bar button (e.g. Refresh) that runs the handler when tapped.
		/// </summary>
		public static UIBarButtonItem SetButton(this UIViewController controller, UIBarButtonSystemItem systemItem, EventHandler handler)
		{
			return new UIBarButtonItem(systemItem, handler);
		}

		/// <summary>
		/// Gives a bar button its explanation (the text under the key), as VoiceOver tells it.
		/// </summary>
		public static void AddExplanationItem(this UIViewController controller, string explanationKey, UIBarButtonItem item)
		{
			item.AccessibilityHint = Localizer.S(explanationKey);
		}

		/// <summary>
		/// Shows that the screen reads, until the handle's progress bar is hidden.
		/// </summary>
		public static ProgressHandle CreateProgressBar(this UIViewController controller)
		{
			return new ProgressHandle(controller, Localizer.S("Reading..."));
		}
	}
}
