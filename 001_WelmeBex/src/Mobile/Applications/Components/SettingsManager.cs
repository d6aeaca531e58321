using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Applications.ObdInterfaces;
using WelmeBex.Mobile.Applications.Components.BLE;
using WelmeBex.Mobile.Applications.Components.Wifi;
using WelmeBex.Mobile.Applications.ViewControllers;
using WelmeBex.Mobile.Applications.ViewControllers.DashboardManagement;
using WelmeBex.Mobile.Applications.ViewControllers.Graphing.GraphSelection;
using WelmeBex.Mobile.Applications.ViewControllers.Graphing.OnlineSensors;
using WelmeBex.Mobile.Applications.ViewControllers.TripManagement;
using WelmeBex.Mobile.Applications.ViewControllers.VehicleDatabase;
using WelmeBex.Mobile.iOS.Utilities;
using WelmeBex.OBD2;
using WelmeBex.Resources.General;
using WelmeBex.Shared.Reporting.Internal;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Graphing;
using WelmeBex.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UIKit;
using Xamarin.iOS.MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// Static helpers for importing and exporting settings, grouped by the Settings flag categories
    /// below.
    /// </summary>
    internal static class SettingsManager
    {
        private static readonly string PreferencesExportFileName;
        internal static readonly string SettingsZipFileExtension;

        /// <summary>
        /// Bit flags, so several categories can be picked at once by OR-ing values. Each value must
        /// stay a distinct power of two.
        /// </summary>
        [Flags]
        internal enum Settings : int
        {
            None = 0,
            [GeneralResourcefulDescription(StringsKeys.SettingsPreferences)]Preferences = 1,
            [GeneralResourcefulDescription(StringsKeys.Graphing)]Graphing = 2,
            [GeneralResourcefulDescription(StringsKeys.SettingsLogging)]Logging = 4,
            [GeneralResourcefulDescription(StringsKeys.SettingsUserDefinedPidsTitle)]UserDefinedPids = 8,
            [GeneralResourcefulDescription(StringsKeys.SettingsVehicleDatabaseTitle)]VehicleDatabase = 16,
            [GeneralResourcefulDescription(StringsKeys.TripStatistics)]TripStatistics = 32,
            [GeneralResourcefulDescription(StringsKeys.SettingsDashboardsTitle)]Dashboards = 64,
            /// <summary>
            /// All is the sum of the seven categories (1+2+4+8+16+32+64 = 127). A new flag must
            /// also be added into All, or "everything" will leave it out.
            /// </summary>
            [GeneralResourcefulDescription(StringsKeys.General_Everything)]All = 127
        }

        /// <summary>
        /// Pairs a local file path with the name it is given inside the settings zip archive.
        /// </summary>
        private class ZipFileEntry
        {
            internal string FilePath { private get; set; }

            internal string EntryName { private get; set; }
        }
    }

    /// <summary>
    /// Keeps the names of items brought in during a settings import. The list starts empty rather
    /// than null.
    /// </summary>
    internal class ImportLog
    {
        private List<string> itemsImported;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal ImportLog()
        {
            this.itemsImported = new List<string>();
        }

        internal List<string> ItemsImported { set { this.itemsImported = value; } }
    }

    /// <summary>
    /// Caller choices for an import: which categories to bring in, and how existing dashboards and
    /// user-defined PIDs are handled.
    /// </summary>
    internal class SettingsImportOptions
    {
        private SettingsManager.Settings settingsToImport;
        private bool overwriteExistingDashboards;
        private bool clearExistingDashboards;
        private bool overwriteExistingUserPids;
        private bool clearExistingUserPids;

        internal SettingsManager.Settings SettingsToImport { set { this.settingsToImport = value; } }

        internal bool OverwriteExistingDashboards { set { this.overwriteExistingDashboards = value; } }

        internal bool ClearExistingDashboards { set { this.clearExistingDashboards = value; } }

        internal bool OverwriteExistingUserPids { set { this.overwriteExistingUserPids = value; } }

        internal bool ClearExistingUserPids { set { clearExistingUserPids = value; } }
    }
}
