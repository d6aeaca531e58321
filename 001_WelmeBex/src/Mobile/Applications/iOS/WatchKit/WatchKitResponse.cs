using Foundation;
using WelmeBex.Mobile.Applications;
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
    }
}
