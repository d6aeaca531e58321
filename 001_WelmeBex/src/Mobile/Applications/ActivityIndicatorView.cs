using System;
using Foundation;
using UIKit;
using CoreGraphics;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications
{
	public static class ActivityIndicatorViewHelper
	{
		public static void SetActivityViewMessage(string message)
		{
			var window = UIApplication.SharedApplication.KeyWindow;

			if (window != null)
			{
				var rootViewController = window.RootViewController;

				if (rootViewController != null)
				{
					// Walks down to the top-most presented controller; the HUD is only shown when
					// a key window with a root controller exists.
					while (rootViewController.PresentedViewController != null)
					{
						rootViewController = rootViewController.PresentedViewController;
					}

					if (rootViewController != null)
					{
						BigTed.BTProgressHUD.Show (message);
					}
				}
			}
		}

		/// <summary>
		/// The view argument is not used; this dismisses whatever HUD is currently shown.
		/// </summary>
		public static void HideActivityView(ProgressHandle view)
		{
			BigTed.BTProgressHUD.Dismiss ();
		}
	}

	public class ProgressHandle : IDisposable
	{
		private NSTimer expiry;

		/// <summary>
		/// Shows message in the progress display over the screen of controller until the handle is
		/// disposed.
		/// </summary>
		public ProgressHandle(UIViewController controller, string message)
		{
			ActivityIndicatorViewHelper.SetActivityViewMessage(message);
		}

		private readonly string message;

		private string status;

		/// <summary>
		/// A progress display shown by <see cref="ShowStatus"/>.
		/// </summary>
		public ProgressHandle()
		{
		}

		/// <summary>
		/// Shows the status in the progress display.
		/// </summary>
		public void ShowStatus(string status)
		{
			this.status = status;
			BigTed.BTProgressHUD.Show(status);
		}

		/// <summary>
		/// Shows how far the work is (0 to 1) beside the status.
		/// </summary>
		public void SetHudPercentage(float progress)
		{
			BigTed.BTProgressHUD.Show(this.status, progress);
		}

		/// <summary>
		/// A progress display of title and message over view, shown by StartOnMainUIThread.
		/// </summary>
		public ProgressHandle(UIView view, string title, string message)
		{
			this.message = title + "\n" + message;
		}

		/// <summary>
		/// Shows the progress display from the main thread.
		/// </summary>
		public void StartOnMainUIThread()
		{
			UIApplication.SharedApplication.InvokeOnMainThread(() => ActivityIndicatorViewHelper.SetActivityViewMessage(this.message));
		}

		/// <summary>
		/// Hides the progress display from the main thread.
		/// </summary>
		public void Stop()
		{
			UIApplication.SharedApplication.InvokeOnMainThread(this.Dispose);
		}

		/// <summary>
		/// Shows message in the progress display until the handle is disposed, or duration is over.
		/// </summary>
		internal ProgressHandle(string message, TimeSpan duration) : this(null, message)
		{
			this.expiry = NSTimer.CreateScheduledTimer(duration.TotalSeconds, timer => Dispose());
		}

		/// <summary>
		/// Hides the progress display.
		/// </summary>
		public void Dispose()
		{
			if (this.expiry != null)
				this.expiry.Invalidate();
			ActivityIndicatorViewHelper.HideActivityView(this);
		}

		/// <summary>
		/// Ends the display of the operation's progress (the operation is over or given up).
		/// </summary>
		public void CancelOperation()
		{
			Dispose();
		}

		/// <summary>
		/// Hides the progress display.
		/// </summary>
		public void Dismiss()
		{
			Dispose();
		}

		/// <summary>
		/// Hides the progress display.
		/// </summary>
		public void HideProgressBar()
		{
			Dispose();
		}
	}
}
