/*
 * Runs an optional action when an alert button is tapped, then releases the alert queue so the
 * next queued alert can appear.
 */
using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public class UIAlertActionWrapper
    {
        readonly Action action;

        /// <summary>
        /// The constructor is private, so only this class can build instances.
        /// </summary>
        UIAlertActionWrapper(Action action)
        {
           this.action = action;
        }

        public void Handler(UIAlertAction alert)
        {
            // The action runs before the queue is advanced.
            if(action != null)
                action();

            NotifyAlertDismissed();
        }

        /// <summary>
        /// Alert buttons built outside this class call this directly, so that closing their alert
        /// releases the queue.
        /// </summary>
        public static void NotifyAlertDismissed()
        {
            UIAlertControllerQueue.DequeueAndDismissAlert();
        }
    }
}
