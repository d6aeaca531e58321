/*
 * Holds fixed values for app updates: a header key and value, the updates web service address, the
 * local folder for update files, and a file name for BLE devices.
 */
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.Resources.General;
using WelmeBex.Shared.InAppPurchasing;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.TripManagement;
using OxyPlot;
using OxyPlot.Xamarin.iOS;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace WelmeBex.Mobile.Applications.Components
{
    internal static class AppUpdateHelper
    {
        private static readonly string AuthHeaderKey = @"<AUTH_HEADER_KEY>";
        private static readonly string AuthHeaderValue = @"<AUTH_HEADER_VALUE>";
        /// <summary>
        /// ToWebServiceUrlFormat runs once, when the class is first used, so the stored address is
        /// already in its converted form.
        /// </summary>
        private static readonly string AppUpdatesWebserviceUrl = "http://updates.example/Services/AppUpdateServices.svc/app/".ToWebServiceUrlFormat();

        /// <summary>
        /// Built once from the temporary directory plus an Update folder, and ends in a slash so a
        /// file name can be appended directly.
        /// </summary>
        internal static string AppUpdatesDirectory { get; } = string.Format(@"{0}/{1}/", FileSupplements.TemporaryDirectory(), @"Update");

        /// <summary>
        /// A bare file name rather than a full path, so callers must combine it with a folder.
        /// </summary>
        internal static string BLEDevicesFilePath { get; } = @"BLEDevices.txt";
    }
}
