using System.Collections.Generic;

namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// The in-app store's analytics events.
    /// </summary>
    internal static partial class AnalyticsHelper
    {
        internal static class Identifiers
        {
            internal static class Group
            {
                internal static class InAppPurchase
                {
                    internal static readonly string Name = "in_app_purchase";

                    internal static class Event
                    {
                        internal static readonly string InAppQueryInventory = "query_inventory";
                        internal static readonly string InAppPurchaseMade = "purchase_made";
                        internal static readonly string WaitingOnContentDownload = "waiting_on_content_download";
                        internal static readonly string WaitingOnContentDownloadAlertShown = "waiting_on_content_download_alert_shown";
                    }
                }
            }
        }

        /// <summary>
        /// Sends the event of the group (with its label, if any) while analytics are collected.
        /// </summary>
        internal static void TrackEvent(string group, string eventName, string label = null)
        {
            PerformActionIfCollectingEnabled(() =>
            {
                Dictionary<string, string> parameters = new Dictionary<string, string> { { "group", group } };
                if (label != null)
                    parameters.Add("label", label);
                GoogleAnalyticsHelper.SendEvent(eventName, parameters);
            });
        }

        /// <summary>
        /// Sends that the product was bought or restored, while analytics are collected.
        /// </summary>
        internal static void TrackProductPurchaseOrRestore(string productIdentifier)
        {
            TrackEvent(Identifiers.Group.InAppPurchase.Name, "product_purchased_or_restored", productIdentifier);
        }
    }
}
