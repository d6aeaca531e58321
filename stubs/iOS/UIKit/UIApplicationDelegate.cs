// Stand-in of iOS's UIKit.UIApplicationDelegate (host): the app's answers to launch and system events.
using System;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// What the app does at launch and on system events. The host calls FinishedLaunching and
	/// then OnActivated.
	/// </summary>
	public class UIApplicationDelegate : NSObject
	{
		/// <summary>
		/// Called once the app has launched; returns whether the launch can go on.
		/// </summary>
		public virtual bool FinishedLaunching(UIApplication application, NSDictionary launchOptions)
		{
			return true;
		}

		/// <summary>
		/// Called when the app becomes active.
		/// </summary>
		public virtual void OnActivated(UIApplication application)
		{
		}

		/// <summary>
		/// Called when a local notification arrives while the app runs.
		/// </summary>
		public virtual void ReceivedLocalNotification(UIApplication application, UILocalNotification notification)
		{
		}

		/// <summary>
		/// Called when the user picks an action of a local notification.
		/// </summary>
		public virtual void HandleAction(UIApplication application, string actionIdentifier, UILocalNotification localNotification, Action completionHandler)
		{
		}

		/// <summary>
		/// Called when the user picks an action of a local notification, with the answer given.
		/// </summary>
		public virtual void HandleAction(UIApplication application, string actionIdentifier, UILocalNotification localNotification, NSDictionary responseInfo, Action completionHandler)
		{
		}

		/// <summary>
		/// Called when the user picks a quick action of the app's icon.
		/// </summary>
		public virtual void PerformActionForShortcutItem(UIApplication application, UIApplicationShortcutItem shortcutItem, UIOperationHandler completionHandler)
		{
		}
	}
}
