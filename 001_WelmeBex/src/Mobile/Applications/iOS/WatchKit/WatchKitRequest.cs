using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Foundation;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    /// <summary>
    /// Base for requests sent from the watch, carrying the request code and, for a message, its entries.
    /// </summary>
    public class WatchKitRequest
    {
        WatchRequestCode requestCode;
        NSDictionary message;

        /// <summary>
        /// Key of the request's code (a <see cref="WatchRequestCode"/> name) in a message from the watch.
        /// </summary>
        public static readonly Foundation.NSString RequestCommandKey = new Foundation.NSString("RequestCommand");

        /// <summary>
        /// Key of the day's battery results in the reply to an Update request, as the phone builds it.
        /// </summary>
        public const string UpdateKey = "Update";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WatchKitRequest(WatchRequestCode requestCode)
        {
            // The setter is private, so the code is fixed once the request is built.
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
        /// The request with a message for the phone: its entries are sent with the code (the keys are
        /// <see cref="WatchKitMessageKeys"/>').
        /// </summary>
        public WatchKitRequest(WatchRequestCode requestCode, NSDictionary message) : this(requestCode)
        {
            this.message = message;
        }

        /// <summary>
        /// What is sent to the phone: the code's name under <see cref="RequestCommandKey"/>, and the message's entries.
        /// </summary>
        public NSDictionary<NSString, NSObject> CommandDictionary
        {
            get
            {
                List<NSString> keys = new List<NSString> { RequestCommandKey };
                List<NSObject> values = new List<NSObject> { new NSString(RequestCode.ToString()) };
                if (message != null)
                {
                    foreach (KeyValuePair<NSObject, NSObject> entry in message)
                    {
                        keys.Add((NSString)entry.Key);
                        values.Add(entry.Value);
                    }
                }
                return NSDictionary<NSString, NSObject>.FromObjectsAndKeys(values.ToArray(), keys.ToArray(), keys.Count);
            }
        }
    }
}
