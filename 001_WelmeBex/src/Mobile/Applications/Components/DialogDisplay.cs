using System;
using System.Collections.Generic;
using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// Class DialogDisplay
    /// </summary>
    /// <seealso cref="WelmeBex.Mobile.Applications.Components.IDialogDisplay" />
    /// <seealso cref="System.IDisposable" />
    internal partial class DialogDisplay : IDialogDisplay, IDisposable
    {
        /// <summary>
        /// The active dialogs
        /// </summary>
        private Dictionary <DialogId, UIAlertController> activeDialogs;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogDisplay"/> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DialogDisplay ()
        {
            // Dialogs are keyed by DialogId, so at most one alert per id is tracked; the custom
            // comparer decides which ids count as the same.
            activeDialogs = new Dictionary <DialogId, UIAlertController> (new DialogIdComparer ());
        }

        /// <summary>
        /// Displays an error with an OK button.
        /// </summary>
        /// <param name="dialogId">Id of the dialog.</param>
        /// <param name="ex">Exception to use for the message.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Show (DialogId dialogId, Exception ex)
        {
            Show (dialogId, ex != null ? ex.Message : "Unspecified error.");
        }

        /// <summary>
        /// Displays a dialog with a given message.
        /// </summary>
        /// <param name="dialogId">Dialog id.</param>
        /// <param name="message">Message to display in the dialog.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Show (DialogId dialogId, string message)
        {
            // All dictionary access and UIKit work runs on the main thread, which keeps the
            // dictionary single-threaded without a lock.
            InvokeOnMainThread (() => 
                {
                    UIAlertController uiAlertController = null;

                    /// If existing dialog is already active, 
                    /// just update the message of that dialog.
                    if (activeDialogs.ContainsKey (dialogId))
                    {
                        // Showing an id that is already on screen only replaces its text, so
                        // repeated errors do not stack alerts.
                        uiAlertController = activeDialogs[dialogId];
                        uiAlertController.Message = message;
                    }
                    else
                    {
                        /// Create new dialog if we don't have one.
                        string title = 
                            dialogId == DialogId.Error 
                            ? "Error" 
                            : dialogId == DialogId.Warning
                            ? "Warning"
                            : "Information";

                        uiAlertController = 
                            UIAlertController.Create (
                                title, 
                                message, 
                                UIAlertControllerStyle.Alert);

                        uiAlertController.AddAction (
                            UIAlertAction.Create (
                                "OK", 
                                UIAlertActionStyle.Default, 
                                (action) => 
                            {
                                // Tapping OK drops the entry, so the next Show for this id
                                // presents a new alert instead of updating a dismissed one.
                                activeDialogs.Remove (dialogId);
                            }));

                        // The alert goes on whichever controller is visible now; presenting on a
                        // hidden controller would not show it.
                        UIViewController viewController =
                            AIUtilities.VisibleViewController;

                        viewController.PresentViewController (
                            uiAlertController, 
                            animated: true, 
                            completionHandler: null);

                        // The entry is recorded after presenting, which is still inside the same
                        // main-thread call, so no other Show can interleave.
                        activeDialogs[dialogId] = uiAlertController;
                    }
                });
        }

        /// <summary>
        /// Sets the message of the given dialog ID.
        /// </summary>
        /// <param name="dialogId">Dialog to update.</param>
        /// <param name="message">New dialog message.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetMessage (DialogId dialogId, string message)
        {
            // An unknown id is ignored here; SetMessage never creates a dialog.
            InvokeOnMainThread (() => 
                {
                    /// We don't show the dialog if it doesn't exist.
                    if (activeDialogs.ContainsKey (dialogId))
                    {
                        var uiAlertController = activeDialogs[dialogId];
                        uiAlertController.Message = message;
                    }
                });
        }

        /// <summary>
        /// Dismisses the specified dialog ID.
        /// </summary>
        /// <param name="dialogId">Dialog id.</param>
        /// <remarks>
        /// Dismissing a dialog ID that doesn't exist does nothing.
        /// </remarks>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dismiss (DialogId dialogId)
        {
            // The dictionary is read only inside the main-thread block, so the entry is
            // checked at the moment it is used.
            {
                InvokeOnMainThread (() =>
                    {
                        UIAlertController uiAlertController;
                        if (!activeDialogs.TryGetValue (dialogId, out uiAlertController))
                        {
                            return;
                        }
                        uiAlertController.DismissViewController (false, () =>
                            {
                                uiAlertController.Dispose ();
                            });

                        // The entry is removed right away, not in the dismissal callback, so a
                        // Show for the same id made immediately afterwards creates a new alert.
                        activeDialogs.Remove (dialogId);
                    });
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose ()
        {
            // Each tracked alert is dismissed and disposed after its dismissal finishes; the
            // dictionary itself is left as it is.
            InvokeOnMainThread (() =>
                {
                    foreach (var pair in activeDialogs)
                    {
                        var uiAlertController = pair.Value;
                        uiAlertController.DismissViewController (false, () => 
                            {
                                uiAlertController.Dispose ();
                            });
                    }
                });
        }

        /// <summary>
        /// Class DialogIdComparer
        /// </summary>
        /// <seealso cref="System.Collections.Generic.IEqualityComparer{WelmeBex.Mobile.Applications.Components.DialogId}" />
        private partial class DialogIdComparer : IEqualityComparer<DialogId>
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public DialogIdComparer ()
            { }
        }
    }
}
