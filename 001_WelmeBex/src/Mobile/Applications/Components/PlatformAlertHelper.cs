/*
 * Shows modal alerts with localized button titles and routes the tapped button to the caller's
 * callbacks. Each alert is built and shown inside ThreadHelper.SyncExecute, so UIKit is touched
 * only on the main thread. The callers' code runs later, from the alert's Clicked handler.
 */
using WelmeBex.OBD2;
using WelmeBex.Resources.General;
using WelmeBex.Utilities.Logging;
using System;
using System.Runtime.CompilerServices;
using UIKit;

namespace WelmeBex.Mobile.Applications.Components
{
    internal static class PlatformAlertHelper
    {
        /// <summary>
        /// The app's general texts (button titles such as Yes, No and OK), by their StringsKeys key, in the
        /// language of the user interface.
        /// </summary>
        private static readonly ResourceTexts GeneralResourceValues = new ResourceTexts();

        /// <summary>
        /// A null callback is allowed, and tapping its button then only closes the alert.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowYesNoDialog(string title, string message, Action onYesClicked, Action onNoClicked)
        {
            // SyncExecute waits only until Show returns, not for the user's tap, so this method
            // returns while the alert is still open.
            ThreadHelper.SyncExecute(() =>
            {
                // No is the cancel button, so it has index 0, and Yes is the first other button,
                // with index 1.
                var alert = new UIAlertView(title: title, message: message, del: null, cancelButtonTitle: GeneralResourceValues[StringsKeys.General_NO], otherButtons: GeneralResourceValues[StringsKeys.General_YES]);
                alert.Clicked += (sender, e) =>
                {
                    // Any index other than 0 counts as Yes. Index 0 counts as No.
                    if (e.ButtonIndex != 0 && onYesClicked != null)
                    {
                        onYesClicked();
                    }
                    else if (e.ButtonIndex == 0 && onNoClicked != null)
                    {
                        onNoClicked();
                    }
                };
                alert.Show();
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowOkDialog(string title, string message, Action okClicked = null)
        {
            // As with the yes/no dialog, the caller does not wait for the tap.
            ThreadHelper.SyncExecute(() =>
            {
                // OK is the cancel button and the only button, so a tap reports index 0.
                var alert = new UIAlertView(title: title, message: message, del: null, cancelButtonTitle: GeneralResourceValues[StringsKeys.General_OK], otherButtons: null);
                alert.Clicked += (sender, e) =>
                {
                    if (e.ButtonIndex == 0 && okClicked != null)
                    {
                        okClicked();
                    }
                };
                alert.Show();
            });
        }

        /// <summary>
        /// Texts of the app's string table by key.
        /// </summary>
        private sealed class ResourceTexts
        {
            internal string this[string key]
            {
                // Looks the text up on each access, so titles follow the language that is active
                // when the alert is built.
                get { return WelmeBex.Resources.Localizer.Get(key); }
            }
        }
    }
}
