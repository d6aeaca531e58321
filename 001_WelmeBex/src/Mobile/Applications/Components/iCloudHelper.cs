using Foundation;

namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// Class iCloudHelper is the cloud synchronization helper for iCloud.
    /// </summary>
    internal class iCloudHelper : CloudSyncHelper
    {
        /// <summary>
        /// The base URL of the cloud container.
        /// </summary>
        private NSUrl baseUrl;

        /// <summary>
        /// The single instance.
        /// </summary>
        private static iCloudHelper _instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="iCloudHelper" /> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private iCloudHelper ()
        { }

        /// <summary>
        /// Gets the single instance.
        /// </summary>
        internal static iCloudHelper Instance
        {
            // Lazy creation without a lock; two threads calling this at the same time for the
            // first time could each build an instance.
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The private constructor means this getter is the only way to obtain an instance.
                if (_instance == null)
                {
                    _instance = new iCloudHelper ();
                }

                return _instance;
            }
        }
    }
}
