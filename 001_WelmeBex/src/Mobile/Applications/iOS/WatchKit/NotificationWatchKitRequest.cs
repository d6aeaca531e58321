/*
 * Holds a watch request's code together with a fire date, alert action and alert body for a
 * notification. The constructor stores only the code, and the three values have private setters,
 * so they stay null unless this class sets them.
 */
using Foundation;
using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    public partial class NotificationWatchKitRequest : WatchKitRequest
    {
        NSDate fireDate;
        string alertAction;
        string alertBody;

        /// <summary>
        /// An NSDate rather than a DateTime, unlike the times in the responses, which travel as
        /// round-trip text.
        /// </summary>
        public NSDate FireDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fireDate; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { fireDate = value; }
        }

        public string AlertAction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return alertAction; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { alertAction = value; }
        }

        public string AlertBody
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return alertBody; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { alertBody = value; }
        }

        /// <summary>
        /// The request with the code; nothing is set on it.
        /// </summary>
        public NotificationWatchKitRequest(WatchRequestCode requestCode) : base(requestCode)
        {
        }
    }
}
