/*
 * Declares a private UIDocument subclass nested in the iCloud helper, which derives from
 * CloudSyncHelper; it adds one method that takes a file path.
 */
using ObjCRuntime;
using Foundation;
using UIKit;

using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications.Components
{
    internal partial class iCloudHelper : CloudSyncHelper
    {
        private class iCloudDocument : UIDocument
        {
            public void WriteToLocalFile(string filePath)
            {
            }
        }
    }
}
