// Stand-in of iOS's Foundation.NSNotificationCenter (host): holds the observers added by name and tells them what is posted.
using System;
using System.Collections.Generic;

namespace Foundation
{
	/// <summary>
	/// Passes notifications to the observers registered for their name.
	/// </summary>
	public class NSNotificationCenter : NSObject
	{
		static readonly NSNotificationCenter defaultCenter = new NSNotificationCenter();

		readonly object gate = new object();
		readonly List<Observer> observers = new List<Observer>();

		/// <summary>
		/// The app's notification center.
		/// </summary>
		public static NSNotificationCenter DefaultCenter
		{
			get { return defaultCenter; }
		}

		/// <summary>
		/// Calls the handler for each notification with the given name; returns the token that
		/// removes it.
		/// </summary>
		public NSObject AddObserver(NSString aName, Action<NSNotification> notify)
		{
			Observer observer = new Observer(aName, notify);
			lock (gate)
			{
				observers.Add(observer);
			}
			return observer;
		}

		/// <summary>
		/// Tells the observers of the name, at once.
		/// </summary>
		public void PostNotificationName(string aName, NSObject anObject)
		{
			NSString name = new NSString(aName);
			Observer[] told;
			lock (gate)
			{
				told = observers.FindAll(observer => observer.Name.Equals(name)).ToArray();
			}
			foreach (Observer observer in told)
			{
				observer.Notify(new NSNotification(null));
			}
		}

		/// <summary>
		/// Removes the observer that AddObserver returned.
		/// </summary>
		public void RemoveObserver(NSObject observer)
		{
			lock (gate)
			{
				observers.Remove(observer as Observer);
			}
		}

		sealed class Observer : NSObject
		{
			internal Observer(NSString name, Action<NSNotification> notify)
			{
				Name = name;
				Notify = notify;
			}

			internal NSString Name { get; private set; }

			internal Action<NSNotification> Notify { get; private set; }
		}
	}
}
