using System.Runtime.CompilerServices;

using WelmeBex.Resources.General;

using UIKit;

namespace WelmeBex.Mobile.Applications {
    /// <summary>
    /// For cleaner, more readable access to UIImage objects that are packaged with this app
    /// </summary>
    public static class ImageLoader {

        /// <summary>
        /// The packaged image with the given name (no extension needed)
        /// </summary>
        public static UIImage LoadUiImage(string name) { return ResourcefulImageExtension.UIImageTransparent(name); }

        /// <summary>
        /// General
        /// </summary>
        public static class General {

            /// <summary>
            /// Objects that the user checked
            /// </summary>
            public static UIImage Checked { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("checkbox_iOS_Checked.png");  } }

            /// <summary>
            /// Objects that the user checked (white)
            /// </summary>
            public static UIImage WhiteChecked { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("checkbox_iOS_WhiteChecked.png"); } }

            /// <summary>
            /// Objects that the user checked (blue)
            /// </summary>
            public static UIImage BlueChecked { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("checkbox_iOS_BlueChecked.png"); } }

            /// <summary>
            /// Objects that the user hasn't yet checked
            /// </summary>
            public static UIImage NotChecked { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("checkbox_iOS_Unchecked.png"); } }

            /// <summary>
            /// Help
            /// </summary>
            public static UIImage Help { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgHelp_iOS.png"); } }

            /// <summary>
            /// Vehicle editor
            /// </summary>
            public static UIImage VehicleEditor { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgBlue_gear.png"); } }

            /// <summary>
            /// Connected
            /// </summary>
            public static UIImage Connected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgConnected.png"); } }

            /// <summary>
            /// Connecting 1
            /// </summary>
            public static UIImage Connecting1 { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgConnecting1.png"); } }

            /// <summary>
            /// Connecting 2
            /// </summary>
            public static UIImage Connecting2 { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgConnecting2.png"); } }

            /// <summary>
            /// Connecting 3
            /// </summary>
            public static UIImage Connecting3 { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgConnecting3.png"); } }

            /// <summary>
            /// Blank
            /// </summary>
            public static UIImage Blank { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgBlank.png"); } }

            /// <summary>
            /// Dropbox
            /// </summary>
            public static UIImage Dropbox { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("logo-dropbox.png"); } }

            /// <summary>
            /// Download - Start
            /// </summary>
            public static UIImage DownloadStart { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("downloadStart.png"); } }

            /// <summary>
            /// Download - Pause
            /// </summary>
            public static UIImage DownloadPause { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("downloadPause.png"); } }

            /// <summary>
            /// Download - Restart
            /// </summary>
            public static UIImage DownloadRestart { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("downloadRestart.png"); } }

            /// <summary>
            /// Download - Stop
            /// </summary>
            public static UIImage DownloadStop { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("downloadStop.jpg"); } }

            /// <summary>
            /// Carbon fiber more defined
            /// </summary>
            public static UIImage CarbonFiberMoreDefined { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("background-carbon_fiber-more_defined.jpg"); } }

            /// <summary>
            /// White close
            /// </summary>
            public static UIImage WhiteClose { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgWhiteClose.png"); } }

            /// <summary>
            /// Left arrow
            /// </summary>
            public static UIImage LeftArrow { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgLeftArrow.png"); } }

            /// <summary>
            /// Blue circle checked
            /// </summary>
            public static UIImage BlueCircleChecked { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgBlueCircleChecked.png"); } }

            /// <summary>
            /// Orange circle linked
            /// </summary>
            public static UIImage OrangeCircleLinked { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgOrangeCircleLinked.png"); } }

            /// <summary>
            /// White circle
            /// </summary>
            public static UIImage WhiteCircle { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgWhiteCircle.png"); } }

            /// <summary>
            /// Blue copy circle
            /// </summary>
            public static UIImage BlueCopyCircle { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgBlueCopyCircle.png"); } }

            /// <summary>
            /// Error
            /// </summary>
            public static UIImage Error { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("error.png"); } }
        }

        /// <summary>
        /// Tabs with contents
        /// </summary>
        public static class Tabs {
            /// <summary>
            /// Monitor tabs
            /// </summary>
            public static class Monitors {
                /// <summary>
                /// Monitor tests
                /// </summary>
                public static UIImage MonitorTests { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgMonitorTests.png"); } }

                /// <summary>
                /// Monitor tests (selected)
                /// </summary>
                public static UIImage MonitorTestsSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgMonitorTestsSelected.png"); } }

                /// <summary>
                /// Oxygen sensors
                /// </summary>
                public static UIImage OxygenSensors { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgOxygenSensors.png"); } }

                /// <summary>
                /// Oxygen sensors (selected)
                /// </summary>
                public static UIImage OxygenSensorsSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgOxygenSensorsSelected.png"); } }

                /// <summary>
                /// On board tests
                /// </summary>
                public static UIImage OnBoardTests { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgOnBoardTests.png"); } }

                /// <summary>
                /// On board tests (selected)
                /// </summary>
                public static UIImage OnBoardTestsSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgOnBoardTestsSelected.png"); } }

                /// <summary>
                /// Vehicle Information
                /// </summary>
                public static UIImage VehicleInformation { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgVehicleInformation.png"); } }

                /// <summary>
                /// Vehicle information (selected)
                /// </summary>
                public static UIImage VehicleInformationSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgVehicleInformationSelected.png"); } }
            }

            /// <summary>
            /// Diagnostics tabs
            /// </summary>
            public static class Diagnostics {
                /// <summary>
                /// Trouble codes
                /// </summary>
                public static UIImage TroubleCodes { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgTroubleCodes.png"); } }

                /// <summary>
                /// Trouble codes (selected)
                /// </summary>
                public static UIImage TroubleCodesSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgTroubleCodesSelected.png"); } }

                /// <summary>
                /// Freeze frame
                /// </summary>
                public static UIImage FreezeFrame { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgFreezeFrame.png"); } }

                /// <summary>
                /// Freeze frame (selected)
                /// </summary>
                public static UIImage FreezeFrameSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgFreezeFrameSelected.png"); } }

                /// <summary>
                /// PID grid
                /// </summary>
                public static UIImage PIDGrid { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgPIDGrid.png"); } }

                /// <summary>
                /// PID grid (selected)
                /// </summary>
                public static UIImage PIDGridSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgPIDGridSelected.png"); } }

                /// <summary>
                /// Diagnostic Report
                /// </summary>
                public static UIImage DiagnosticReport { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgDiagnosticReport.png"); } }

                /// <summary>
                /// Diagnostic Report (selected)
                /// </summary>
                public static UIImage DiagnosticReportSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgDiagnosticReportSelected.png"); } }
            }

            /// <summary>
            /// Logs tabs
            /// </summary>
            public static class Logs {
                /// <summary>
                /// Files
                /// </summary>
                public static UIImage Files { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgFiles.png"); } }

                /// <summary>
                /// Files (selected)
                /// </summary>
                public static UIImage FilesSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgFilesSelected.png"); } }

                /// <summary>
                /// Messages
                /// </summary>
                public static UIImage Messages { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgMessages.png"); } }

                /// <summary>
                /// Messages (selected)
                /// </summary>
                public static UIImage MessagesSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgMessagesSelected.png"); } }

                /// <summary>
                /// Trips
                /// </summary>
                public static UIImage Trips { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgTrips.png"); } }

                /// <summary>
                /// Trips (selected)
                /// </summary>
                public static UIImage TripsSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgTripsSelected.png"); } }

                /// <summary>
                /// Graphing
                /// </summary>
                public static UIImage Graphing { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgGraphing.png"); } }

                /// <summary>
                /// Graphing (selected)
                /// </summary>
                public static UIImage GraphingSelected { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgGraphingSelected.png"); } }
            }
        }

        /// <summary>
        /// Main page
        /// </summary>
        public static class Main {
            /// <summary>
            /// iPhone
            /// </summary>
            public static class iPhone {
                /// <summary>
                /// Settings
                /// </summary>
                public static UIImage Settings { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgSettingsiPhone.png"); } }

                /// <summary>
                /// Diagnostics
                /// </summary>
                public static UIImage Diagnostics { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgDiagnosticsiPhone.png"); } }

                /// <summary>
                /// Dashboard
                /// </summary>
                public static UIImage Dashboard { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgDashboardiPhone.png"); } }

                /// <summary>
                /// Maps
                /// </summary>
                public static UIImage Maps { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgMapsiPhone.png"); } }

                /// <summary>
                /// Monitors
                /// </summary>
                public static UIImage Monitors { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgMonitorsiPhone.png"); } }

                /// <summary>
                /// Logs
                /// </summary>
                public static UIImage Logs { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgLogsiPhone.png"); } }

                /// <summary>
                /// Performance
                /// </summary>
                public static UIImage Performance { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgPerformanceiPhone.png"); } }
            }

            /// <summary>
            /// iPad
            /// </summary>
            public static class iPad {
                /// <summary>
                /// Settings
                /// </summary>
                public static UIImage Settings { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgSettingsiPad.png"); } }

                /// <summary>
                /// Diagnostics
                /// </summary>
                public static UIImage Diagnostics { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgDiagnosticsiPad.png"); } }

                /// <summary>
                /// Dashboard
                /// </summary>
                public static UIImage Dashboard { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgDashboardiPad.png"); } }
                
                /// <summary>
                /// Maps
                /// </summary>
                public static UIImage Maps { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgMapsiPad.png"); } }

                /// <summary>
                /// Monitors
                /// </summary>
                public static UIImage Monitors { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgMonitorsiPad.png"); } }

                /// <summary>
                /// Logs
                /// </summary>
                public static UIImage Logs { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgLogsiPad.png"); } }

                /// <summary>
                /// Contents
                /// </summary>
                public static UIImage Contents { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgContentsiPad.png"); } }

                /// <summary>
                /// Performance
                /// </summary>
                public static UIImage Performance { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgPerformanceiPad.png"); } }
            }
        }

        /// <summary>
        /// Views
        /// </summary>
        public static class Views {
            /// <summary>
            /// Diagnostic Report
            /// </summary>
            public static class DiagnosticReport {
                /// <summary>
                /// Available
                /// </summary>
                public static UIImage Available { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarGreen.png"); } }

                /// <summary>
                /// Unknown
                /// </summary>
                public static UIImage Unknown { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarBlue.png"); } }

                /// <summary>
                /// Not available
                /// </summary>
                public static UIImage NotAvailable { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarRed.png"); } }

                /// <summary>
                /// In progress
                /// </summary>
                public static UIImage InProgress { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarYellow.png"); } }
            }

            /// <summary>
            /// Monitor Tests
            /// </summary>
            public static class MonitorTests {
                /// <summary>
                /// Is ready
                /// </summary>
                public static UIImage ReadinessIsReady { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarGreen.png"); } }

                /// <summary>
                /// Is not ready
                /// </summary>
                public static UIImage ReadinessIsNotReady { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarRed.png"); } }
            }

            /// <summary>
            /// Trouble Codes
            /// </summary>
            public static class TroubleCodes {
                /// <summary>
                /// Stored DTC
                /// </summary>
                public static UIImage StoredDTC { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarRed.png"); } }

                /// <summary>
                /// Pending DTC
                /// </summary>
                public static UIImage PendingDTC { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarYellow.png"); } }

                /// <summary>
                /// Permanent DTC
                /// </summary>
                public static UIImage PermanentDTC { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarOrange.png"); } }

                /// <summary>
                /// Historical DTC
                /// </summary>
                public static UIImage HistoricalDTC { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStarGray.png"); } }
            }

            /// <summary>
            /// Graphing
            /// </summary>
            public static class Graphing {
                /// <summary>
                /// Stop
                /// </summary>
                public static UIImage Stop { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("imgStop.png"); } }

                /// <summary>
                /// Start
                /// </summary>
                public static UIImage Start { [MethodImpl(MethodImplOptions.NoInlining)] get { return ResourcefulImageExtension.UIImageTransparent("start.png"); } }
            }
        }
    }
}
