// Stand-in of iOS's UIKit.UIApplication.Notifications (host): observers of the app's life-cycle notifications (the host never posts them: the app stays in the foreground).
using System;
using Foundation;

namespace UIKit
{
	public partial class UIApplication
	{
		/// <summary>
		/// Adds observers of the app's life-cycle notifications.
		/// </summary>
		public static class Notifications
		{
			public static NSObject ObserveDidEnterBackground(EventHandler<NSNotificationEventArgs> handler)
			{
				return observe("UIApplicationDidEnterBackgroundNotification", handler);
			}

			public static NSObject ObserveWillEnterForeground(EventHandler<NSNotificationEventArgs> handler)
			{
				return observe("UIApplicationWillEnterForegroundNotification", handler);
			}

			public static NSObject ObserveWillTerminate(EventHandler<NSNotificationEventArgs> handler)
			{
				return observe("UIApplicationWillTerminateNotification", handler);
			}

			static NSObject observe(string name, EventHandler<NSNotificationEventArgs> handler)
			{
				return NSNotificationCenter.DefaultCenter.AddObserver(new NSString(name), notification => handler(null, new NSNotificationEventArgs(notification)));
			}
		}
	}
}
