using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    /// <summary>
    /// Base for requests sent from the watch, carrying only the request code.
    /// </summary>
    public class WatchKitRequest
    {
        WatchRequestCode requestCode;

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
    }
}
