/*
 * Keeps a FIFO of alert controllers whose state is read and changed only inside main-thread calls.
 * AlertHelper checks IsQueueEmpty before it enqueues an alert and presents it only when the queue
 * was empty; later alerts wait until a dismissal dequeues the one in front.
 */
using System.Collections.Generic;
using WelmeBex;
using UIKit;
using CoreFoundation;

namespace WelmeBex.Mobile.Applications
{
    public static partial class UIAlertControllerQueue
    {
        /// <summary>
        /// Shared by every caller; each access shown goes through InvokeOnMainThread.
        /// </summary>
        static readonly Queue<UIAlertController> queue = new Queue<UIAlertController>();

        public static bool IsQueueEmpty
        {
            get 
            { 
                // The value starts as true and is overwritten with the result of the queue check
                // made on the main thread.
                bool toReturn = true; 
                InvokeOnMainThread(() => toReturn = queue.Count == 0); 
                return toReturn;
            }
        }

        public static void EnqueueAlert(UIAlertController alertController)
        {
            // The enqueue runs on the main thread, in the same way as the emptiness check.
            InvokeOnMainThread(() => queue.Enqueue(alertController));
        }
    }
}
