using System;
using WelmeBex.Shared.Localization;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Where the alert helper does its work, and the buttons of the anonymous statistics dialog.
    /// </summary>
    public static partial class AlertHelper
    {
        /// <summary>
        /// Runs the action on the main thread and waits for it.
        /// </summary>
        static void InvokeOnMainThread(Action action)
        {
            UIAlertControllerQueue.InvokeOnMainThread(action);
        }

        /// <summary>
        /// OK: the user lets the statistics be collected; the dialog closes.
        /// </summary>
        static void OnAnalyticsOkClicked(object sender, EventArgs e)
        {
            Globals.CurrentController.DismissViewController(true, null);
        }

        /// <summary>
        /// Opt Out: the dialog closes and the user's choice not to send statistics is stored.
        /// </summary>
        static void OnAnalyticsOptOutClicked(object sender, EventArgs e)
        {
            Globals.CurrentController.DismissViewController(true, null);
            Preferences.Current.General.SendAnonymousUsageStatistics = false;
        }

        /// <summary>
        /// Other Information: shows what the statistics hold over the dialog.
        /// </summary>
        static void OnAnalyticsDataClicked(object sender, EventArgs e)
        {
            string dataWeCollect = WelmeBex.Analytics.AnalyticManagementSingleton.Instance.GetRichTextHtml().SingleColumnResize();
            Globals.CurrentController.PresentViewController(new RichTextSelectableController(dataWeCollect, LanguageKeys.OBD_Fusion_Anonymous_Statistics.Translate(), nameof(AlertHelper), nameof(OnAnalyticsDataClicked)), true, null);
        }

        /// <summary>
        /// Report a Bug: the dialog closes and the mail to support opens.
        /// </summary>
        static void OnReportBugClicked(object sender, EventArgs e)
        {
            Globals.CurrentController.DismissViewController(true, null);
            OpenEmailFeedbackClient();
        }
    }
}
