using Foundation;
using WelmeBex.Mobile.Applications;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    /// <summary>
    /// Base for every reply to the watch. Each subclass turns its fields into an NSDictionary in
    /// GetResponse.
    /// </summary>
    public abstract class WatchKitResponse
    {
        /// <summary>
        /// Has a private setter, so every response keeps the request code it was built with.
        /// </summary>
        WatchRequestCode requestCode;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public abstract NSDictionary<NSString, NSObject> GetResponse();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WatchKitResponse(WatchRequestCode requestCode)
        {
            RequestCode = requestCode;
        }

        public WatchRequestCode RequestCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return requestCode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { requestCode = value; }
        }

        /// <summary>
        /// A reply of the keys given, each followed by its value: a yes or no, a number, a time (as its round-trip
        /// text), a text or an object sent as it is.
        /// </summary>
        internal static NSDictionary<NSString, NSObject> Reply(params object[] keysAndValues)
        {
            int count = keysAndValues.Length / 2;
            NSString[] keys = new NSString[count];
            NSObject[] values = new NSObject[count];
            for (int i = 0; i < count; i++)
            {
                object value = keysAndValues[2 * i + 1];
                keys[i] = new NSString((string)keysAndValues[2 * i]);
                if (value is bool)
                    values[i] = NSNumber.FromBoolean((bool)value);
                else if (value is double)
                    values[i] = NSNumber.FromDouble((double)value);
                else if (value is DateTime)
                    values[i] = new NSString(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
                else
                    values[i] = value as NSObject ?? new NSString((string)value);
            }
            return NSDictionary<NSString, NSObject>.FromObjectsAndKeys(values, keys, count);
        }

        /// <summary>
        /// The text of a reply's value; null when the reply has none.
        /// </summary>
        protected static string TextIn(NSDictionary replyInfo, string key)
        {
            NSObject value = replyInfo[key];
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// A reply's number.
        /// </summary>
        protected static double NumberIn(NSDictionary replyInfo, string key)
        {
            return double.Parse(TextIn(replyInfo, key), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A reply's time.
        /// </summary>
        protected static DateTime TimeIn(NSDictionary replyInfo, string key)
        {
            return DateTime.Parse(TextIn(replyInfo, key), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
