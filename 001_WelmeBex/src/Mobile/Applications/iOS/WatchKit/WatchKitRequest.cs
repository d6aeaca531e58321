using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
    /// <summary>
    /// Base for requests sent from the watch, carrying only the request code.
    /// </summary>
    public class WatchKitRequest
    {
        WatchRequestCode requestCode;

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
