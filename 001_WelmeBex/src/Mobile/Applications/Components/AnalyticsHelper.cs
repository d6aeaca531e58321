using System;
using System.Collections.Generic;
using WelmeBex.OBD2;
using WelmeBex.Resources;
using System.Runtime.CompilerServices;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;

#if __IOS__
using UIKit;
#endif

namespace WelmeBex.Mobile.Applications.Components
{
    internal static partial class AnalyticsHelper
    {
        internal static bool ShouldCollectAnalytics
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return false;
            }
        }

        internal static class PageNames
        {
            internal static readonly string MainView = "Main View";
            internal static class Dashboard
            {
                internal static readonly string Name = "Dashboard";
                internal static readonly string GaugeDesigner = Name + "/Gauge Designer";
            }
            internal static class Maps
            {
                internal static readonly string Name = "Map";
            }
            internal static class Performance
            {
                internal static readonly string Name = "Performance";
            }
            internal static class Settings
            {
                internal static readonly string Name = "Settings";
                internal static readonly string Preferences = Name + "/Preferences";
                internal static readonly string Help = Name + "/Help";
                internal static readonly string UserDefinedPIDs = Name + "/User Defined PIDs";
                internal static readonly string VehicleEditor = Name + "/Vehicles";
                internal static readonly string PurchaseExtras = Name + "/Purchase Extras";
                internal static readonly string Information = Name + "/Information";
                internal static readonly string Units = Name + "/Units";
                internal static readonly string EnhancedNetworkViewer = Name + "/EnhancedNetworkViewer";
            }
            internal static class Diagnostics
            {
                internal static readonly string ToubleCodes = "Diagnostics/Trouble Codes";
                internal static readonly string FreezeFrame = "Diagnostics/Freeze Frame";
                internal static readonly string PIDGrid = "Diagnostics/PID Grid";
                internal static readonly string DiagnosticReport = "Diagnostics/Diagnostic Report";
            }
            internal static class Monitors
            {
                internal static readonly string MonitorTests = "Monitors/Monitor Tests";
                internal static readonly string OxygenSensors = "Monitors/Oxygen Sensor Tests";
                internal static readonly string Mode06 = "Monitors/Mode $06";
                internal static readonly string Mode09 = "Monitors/Mode $09";
            }
            internal static class Logs
            {
                internal static readonly string Graphing = "Logs/Graphing";
                internal static readonly string TripStats = "Logs/Trip Stats";
                internal static readonly string Trips = "Logs/Trips";
                internal static readonly string DataLogs = "Logs/Data Logs";
                internal static readonly string Messages = "Logs/Messages";
            }
            internal static class WatchApp
            {
                internal static readonly string FindMyCar = "WatchApp/Find My Car";
                internal static readonly string ParkingMeter = "WatchApp/Parking Meter";
                internal static readonly string LastTrip = "WatchApp/Last Trip";
                internal static readonly string VehicleHealth = "WatchApp/Vehicle Health";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReportTroubleCodes(TroubleCodeGroup troubleCodes, Vehicle vehicle)
        {
            PerformActionIfCollectingEnabled(() =>
            {
                foreach (var code in troubleCodes.GetAllExistingCodes())
                {
                    string type, severity;
                    switch (code.Type)
                    {
                        case TroubleCodeType.Permanent:
                            type = "Permanent";
                            break;
                        default:
                            type = "Non-Permanent";
                            break;
                    }
                    switch (code.WarningLightIlluminates)
                    {
                        case false:
                            severity = "Low";
                            break;
                        default:
                            severity = "High";
                            break;
                    }
                    string vehiclePart = vehicle.Make + vehicle.BaseModel;
                    GoogleAnalyticsHelper.SendEvent("trouble_code", new Dictionary<string, string> { { "type", type }, { "severity", severity }, { "vehicle", vehiclePart } });
                }
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReportConnectionInformation()
        {
            PerformActionIfCollectingEnabled(() =>
            {
                var pidManager = PIDs.Instance;
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize()
        {
            PerformActionIfCollectingEnabled(() =>
            {
                GoogleAnalyticsHelper.Initialize();
            }, forceAction: true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitializeCrashReporting()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetScreenName(string screenName)
        {
            PerformActionIfCollectingEnabled(() => GoogleAnalyticsHelper.SetScreenName(screenName));
        }

        /// <summary>
        /// Runs the action (which sends to the analytics service) only while analytics are collected, unless
        /// forced.
        /// </summary>
        private static void PerformActionIfCollectingEnabled(Action action, bool forceAction = false)
        {
            if (forceAction || ShouldCollectAnalytics)
                action();
        }
    }
}
