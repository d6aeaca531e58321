using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// The alerts waiting to be shown one after the other: the one shown is first.
    /// </summary>
    public static partial class UIAlertControllerQueue
    {
        /// <summary>
        /// Takes the alert out of the queue (it was closed, or could not be shown).
        /// </summary>
        public static void DismissAlert(UIAlertController alertController)
        {
            InvokeOnMainThread(() =>
            {
                List<UIAlertController> others = queue.Where(a => a != alertController).ToList();
                queue.Clear();
                foreach (UIAlertController other in others)
                    queue.Enqueue(other);
            });
        }

        /// <summary>
        /// The alert shown was closed: takes it out of the queue and shows the next one, if any, over the screen on
        /// top.
        /// </summary>
        public static void DequeueAndDismissAlert()
        {
            InvokeOnMainThread(() =>
            {
                if (queue.Count > 0)
                    queue.Dequeue();
                if (queue.Count > 0)
                    AIUtilities.VisibleViewController.PresentViewController(queue.Peek(), true, null);
            });
        }

        /// <summary>
        /// Runs the action on the main thread and waits for it.
        /// </summary>
        internal static void InvokeOnMainThread(Action action)
        {
            ThreadHelper.SyncExecute(action);
        }
    }
}
