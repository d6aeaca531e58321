// Stand-in of iOS's UIKit.UIApplication (host): the running app; Main launches it and runs the host loop.
using System;
using System.Collections.Generic;
using System.Threading;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// The running app.
	/// </summary>
	public partial class UIApplication : NSObject
	{
		static UIApplication sharedApplication;

		readonly List<UIWindow> windows = new List<UIWindow>();
		long lastBackgroundTask;
		int ignoringInteractionEvents;

		UIApplication()
		{
			ApplicationState = UIApplicationState.Active;
			StatusBarOrientation = UIInterfaceOrientation.Portrait;
			ShortcutItems = new UIApplicationShortcutItem[0];
		}

		/// <summary>
		/// Starts the app: creates the delegate class registered under delegateClassName, calls
		/// FinishedLaunching and OnActivated, then runs the main loop on standard input and
		/// output (see Host); when the loop ends, the app's process ends with it, whatever threads it still
		/// runs. The principal class is always UIApplication.
		/// </summary>
		public static void Main(string[] args, string principalClassName, string delegateClassName)
		{
			Host.Launch(delegateClassName);
			Host.Run(Console.In, Console.Out);
			Environment.Exit(0);
		}

		/// <summary>
		/// The running app.
		/// </summary>
		public static UIApplication SharedApplication
		{
			get { return sharedApplication ?? (sharedApplication = new UIApplication()); }
		}

		/// <summary>
		/// Forgets the running app, its windows and state.
		/// </summary>
		internal static void Reset()
		{
			sharedApplication = null;
		}

		/// <summary>
		/// The app's delegate.
		/// </summary>
		public UIApplicationDelegate Delegate { get; internal set; }

		#region Windows

		/// <summary>
		/// The window that is shown and takes input.
		/// </summary>
		public UIWindow KeyWindow { get; internal set; }

		/// <summary>
		/// The app's visible windows, back to front.
		/// </summary>
		public UIWindow[] Windows
		{
			get { return windows.ToArray(); }
		}

		/// <summary>
		/// Adds a window made visible.
		/// </summary>
		internal void AddWindow(UIWindow window)
		{
			if (!windows.Contains(window))
			{
				windows.Add(window);
			}
		}

		#endregion

		#region State

		/// <summary>
		/// Whether the app is in front (always, in the stand-in).
		/// </summary>
		public UIApplicationState ApplicationState { get; private set; }

		/// <summary>
		/// The number on the app's icon.
		/// </summary>
		public nint ApplicationIconBadgeNumber { get; set; }

		/// <summary>
		/// The orientation of the status bar (portrait: the stand-in does not rotate).
		/// </summary>
		public UIInterfaceOrientation StatusBarOrientation { get; private set; }

		/// <summary>
		/// Where the status bar is: the top 20 points of the screen.
		/// </summary>
		public CoreGraphics.CGRect StatusBarFrame
		{
			get { return new CoreGraphics.CGRect(0, 0, UIScreen.MainScreen.Bounds.Width, 20); }
		}

		/// <summary>
		/// The quick actions of the app's icon.
		/// </summary>
		public UIApplicationShortcutItem[] ShortcutItems { get; set; }

		/// <summary>
		/// Whether the screen stays on while the app runs.
		/// </summary>
		public bool IdleTimerDisabled { get; set; }

		/// <summary>
		/// The look of the status bar.
		/// </summary>
		internal UIStatusBarStyle StatusBarStyle { get; private set; }

		/// <summary>
		/// Sets the look of the status bar.
		/// </summary>
		public void SetStatusBarStyle(UIStatusBarStyle statusBarStyle, bool animated)
		{
			StatusBarStyle = statusBarStyle;
		}

		/// <summary>
		/// Starts a task that may go on in the background and returns its id (the stand-in never
		/// goes to the background, so the expiration handler is never called).
		/// </summary>
		public nint BeginBackgroundTask(Action backgroundTimeExpired)
		{
			return (nint)Interlocked.Increment(ref lastBackgroundTask);
		}

		/// <summary>
		/// Ends a background task.
		/// </summary>
		public void EndBackgroundTask(nint taskId)
		{
		}

		/// <summary>
		/// Stops touches reaching the app until the matching End call.
		/// </summary>
		public void BeginIgnoringInteractionEvents()
		{
			ignoringInteractionEvents++;
		}

		/// <summary>
		/// Lets touches reach the app again.
		/// </summary>
		public void EndIgnoringInteractionEvents()
		{
			if (ignoringInteractionEvents > 0)
			{
				ignoringInteractionEvents--;
			}
		}

		/// <summary>
		/// Whether touches are being ignored.
		/// </summary>
		internal bool IsIgnoringInteractionEvents
		{
			get { return ignoringInteractionEvents > 0; }
		}

		#endregion

		/// <summary>
		/// Whether the status bar shows network activity.
		/// </summary>
		public bool NetworkActivityIndicatorVisible { get; set; }
	}
}
