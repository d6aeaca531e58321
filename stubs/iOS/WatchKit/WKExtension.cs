// Stand-in of watchOS's WatchKit.WKExtension (host): the running watch extension; Launch plays watchOS loading it.
using System;
using System.IO;
using CoreGraphics;
using Foundation;
using UIKit;

namespace WatchKit
{
	/// <summary>
	/// The running watch extension: its delegate and its first screen. The host shows the watch's screens on a
	/// window of their own, the key window once the extension has launched, with the same numbered lines and
	/// commands as the phone's (UIKit.Host): a pushed screen has a back line, and "back" pops it.
	/// </summary>
	public class WKExtension : NSObject
	{
		WKExtension()
		{
		}

		/// <summary>
		/// The running extension; null until Launch.
		/// </summary>
		public static WKExtension SharedExtension { get; private set; }

		/// <summary>
		/// The extension's delegate.
		/// </summary>
		public WKExtensionDelegate Delegate { get; private set; }

		/// <summary>
		/// The first screen of the storyboard.
		/// </summary>
		public WKInterfaceController RootInterfaceController { get; private set; }

		/// <summary>
		/// Does what watchOS does as the watch app opens (the host's part, not watchOS's API): creates the
		/// WKExtensionDelegate subclass registered ([Register]) under delegateClassName and calls
		/// ApplicationDidFinishLaunching; loads the storyboard named (NAME.storyboard in the app's folder), whose
		/// controllers are the classes registered in the delegate's assembly; creates its initial controller
		/// (Awake) and shows it on the watch's window, made the key window (WillActivate); calls
		/// ApplicationDidBecomeActive and runs the queued work. Call it after UIKit.Host.Launch, which claims
		/// the main thread.
		/// </summary>
		public static void Launch(string delegateClassName, string storyboardName)
		{
			Type delegateType = Host.FindRegisteredType(delegateClassName);
			if (delegateType == null || !typeof(WKExtensionDelegate).IsAssignableFrom(delegateType))
			{
				throw new InvalidOperationException("No WKExtensionDelegate is registered as \"" + delegateClassName + "\".");
			}
			WKExtension extension = new WKExtension();
			extension.Delegate = (WKExtensionDelegate)Activator.CreateInstance(delegateType);
			SharedExtension = extension;
			extension.Delegate.ApplicationDidFinishLaunching();

			WKStoryboard storyboard = new WKStoryboard(Path.Combine(NSBundle.MainBundle.BundlePath, storyboardName + ".storyboard"), delegateType.Assembly);
			extension.RootInterfaceController = storyboard.InstantiateInitialController();
			UIWindow window = new UIWindow(new CGRect(0, 0, 156, 195));
			window.RootViewController = new UINavigationController(extension.RootInterfaceController.Screen);
			window.MakeKeyAndVisible();
			extension.Delegate.ApplicationDidBecomeActive();
			Host.RunPending();
		}
	}
}
