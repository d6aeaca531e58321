using CoreGraphics;
using Dropbox.Api;
using Firebase.Analytics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Applications.Components.BasicType;
using WelmeBex.Mobile.Applications.Components.BLE;
using WelmeBex.Mobile.Applications.Components.BTProgress;
using WelmeBex.Mobile.Applications.Components.Graphing;
using WelmeBex.Mobile.Applications.Components.Wifi;
using WelmeBex.Mobile.Applications.ObdInterfaces;
using WelmeBex.Mobile.Applications.ViewControllers;
using WelmeBex.Mobile.Applications.ViewControllers.DashboardManagement;
using WelmeBex.Mobile.Applications.ViewControllers.Graphing.GraphSelection;
using WelmeBex.Mobile.Applications.ViewControllers.Graphing.OnlineSensors;
using WelmeBex.Mobile.Applications.ViewControllers.InAppPurchase;
using WelmeBex.Mobile.Applications.ViewControllers.LinkedDevices;
using WelmeBex.Mobile.Applications.ViewControllers.Logging;
using WelmeBex.Mobile.Applications.ViewControllers.TripManagement;
using WelmeBex.Mobile.Applications.ViewControllers.VehicleProfiles;
using WelmeBex.Mobile.Applications.ViewControllers.VIN;
using WelmeBex.Mobile.iOS.Utilities;
using WelmeBex.OBD2;
using WelmeBex.Resources.General;
using WelmeBex.Shared.Conversion;
using WelmeBex.Shared.InAppPurchasing;
using WelmeBex.Shared.Reporting.Internal;
using WelmeBex.Shared.Storage;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Custom;
using WelmeBex.Utilities.Graphing;
using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.TripManagement;
using WelmeBex.Utilities.Utilities;
using WelmeBex.WebServices.iOS;
using WelmeBex.WebServices.iOS.TripStatisticsService;
using WelmeBex.WebServices.iOS.VehicleDatabaseService;
using OxyPlot;
using OxyPlot.Xamarin.iOS;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// Settings for the app-update web service, plus the local paths used for update files.
    /// </summary>
    internal static class AppUpdateHelper
    {
        /// <summary>
        /// Header name and value sent with update-service requests. The two must be changed
        /// together.
        /// </summary>
        private static readonly string AuthHeaderKey = @"<AUTH_HEADER_KEY>";
        private static readonly string AuthHeaderValue = @"<AUTH_HEADER_VALUE>";
        /// <summary>
        /// The raw address is passed through ToWebServiceUrlFormat once, when the class is first
        /// used, and the result is kept for the app's lifetime.
        /// </summary>
        private static readonly string AppUpdatesWebserviceUrl = "http://updates.example/Services/AppUpdateServices.svc/app/".ToWebServiceUrlFormat();

        /// <summary>
        /// Built as "&lt;temporary directory&gt;/Update/". The trailing slash lets callers append a
        /// file name directly.
        /// </summary>
        internal static string AppUpdatesDirectory { get; } = string.Format(@"{0}/{1}/", FileSupplements.TemporaryDirectory(), @"Update");

        /// <summary>
        /// A bare file name with no directory, so callers must combine it with a base path.
        /// </summary>
        internal static string BLEDevicesFilePath { get; } = @"BLEDevices.txt";
    }
}
