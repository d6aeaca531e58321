/*
 * Sends screen views and custom events to Firebase Analytics by converting .NET strings into
 * NSString dictionaries.
 */
using System;
using WelmeBex.Analytics;
using Foundation;
using System.Collections.Generic;
using Firebase.Analytics;

namespace WelmeBex.Mobile.Applications
{
    static class GoogleAnalyticsHelper
    {
        internal static void Initialize()
        {
            // Reading Instance only forces the analytics singleton to be created; the local is
            // never used.
            AnalyticManagementSingleton instance = AnalyticManagementSingleton.Instance;
        }

        internal static void SetScreenName(string screenName)
        {
            // Null or empty screen names are ignored, so no event is logged without a name.
            if(string.IsNullOrEmpty(screenName))
                return;

            const string keyScreenName = "screen_name";

            var parameters = new NSDictionary<NSString, NSObject>(
                new NSString(keyScreenName), new NSString(screenName));

            global::Firebase.Analytics.Analytics.LogEvent("screen_view", parameters);
        }

        /// <summary>
        /// Each key/value pair becomes an NSString entry; keys and values go in parallel arrays in
        /// the same order, so their indexes line up.
        /// </summary>
        internal static void SendEvent(string eventId, IDictionary<string, string> parameters)
        {
            List<NSString> keys = new List<NSString>();
            List<NSObject> values = new List<NSObject>();

            foreach (var kvp in parameters)
            {
                keys.Add(new NSString(kvp.Key));
                values.Add(new NSString(kvp.Value));
            }

            global::Firebase.Analytics.Analytics.LogEvent(eventId,
                NSDictionary<NSString, NSObject>.FromObjectsAndKeys(values.ToArray(), keys.ToArray(), keys.Count));
        }
    }
}
