using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.Resources.General;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Enumeration;
using System.Linq;
using System.Runtime.CompilerServices;
using UIKit;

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
        /// Raised when the settings screen closes, so the screens that show settings take them up again.
        /// </summary>
        internal static event EventHandler SettingsScreenClosed;

        /// <summary>
        /// The folder settings are exported to and imported from: the app's documents.
        /// </summary>
        internal static string SettingsDirectory
        {
            get { return ApplicationPaths.ApplicationDataPath; }
        }

        /// <summary>
        /// The categories that can be exported and imported, one by one (not None or All).
        /// </summary>
        internal static IEnumerable<Settings> Categories
        {
            get { return Enum.GetValues(typeof(Settings)).Cast<Settings>().Where(s => s != Settings.None && s != Settings.All); }
        }

        /// <summary>
        /// The settings files in the settings folder that can be imported: those with the settings zip extension.
        /// </summary>
        internal static string[] SettingsFiles
        {
            get { return Directory.Exists(SettingsDirectory) ? Directory.GetFiles(SettingsDirectory, "*" + SettingsZipFileExtension) : new string[0]; }
        }

        /// <summary>
        /// Tells the screens that follow the settings that the settings screen has closed.
        /// </summary>
        internal static void OnSettingsScreenClosed()
        {
            EventHandler handler = SettingsScreenClosed;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }

        /// <summary>
        /// Writes the chosen categories to a new settings zip in the settings folder and returns its path: the
        /// preferences as their XML export, the other categories as their files (relative to the documents).
        /// </summary>
        internal static string ExportSettings(Settings itemsToExport)
        {
            string zipPath = Path.Combine(SettingsDirectory, "Settings_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) + SettingsZipFileExtension);
            string preferencesPath = null;
            List<ZipFileEntry> entries = new List<ZipFileEntry>();
            try
            {
                if ((itemsToExport & Settings.Preferences) != 0)
                {
                    preferencesPath = Path.Combine(Path.GetTempPath(), PreferencesExportFileName);
                    Preferences.Current.Export(preferencesPath);
                    entries.Add(new ZipFileEntry { FilePath = preferencesPath, EntryName = PreferencesExportFileName });
                }

                foreach (string file in Categories.Where(c => (itemsToExport & c) != 0).SelectMany(existingFilesOf).Distinct())
                    entries.Add(new ZipFileEntry { FilePath = file, EntryName = Path.GetRelativePath(ApplicationPaths.ApplicationDataPath, file).Replace('\\', '/') });

                Directory.CreateDirectory(SettingsDirectory);
                using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                {
                    foreach (ZipFileEntry entry in entries)
                        archive.CreateEntryFromFile(entry.FilePath, entry.EntryName);
                }
            }
            finally
            {
                if (preferencesPath != null && File.Exists(preferencesPath))
                    File.Delete(preferencesPath);
            }
            return zipPath;
        }

        /// <summary>
        /// Brings the chosen categories in from the settings zip: the preferences from their XML export, the other
        /// categories' files back to their places in the documents. Existing dashboards and user-defined PIDs are
        /// cleared first, or kept, as the options say. Returns the categories imported.
        /// </summary>
        internal static ImportLog ImportSettings(string zipPath, SettingsImportOptions options)
        {
            ImportLog log = new ImportLog();
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                if ((options.SettingsToImport & Settings.Preferences) != 0)
                {
                    ZipArchiveEntry entry = archive.GetEntry(PreferencesExportFileName);
                    if (entry != null)
                    {
                        string preferencesPath = Path.GetTempFileName();
                        entry.ExtractToFile(preferencesPath, true);
                        Preferences.Current.Import(preferencesPath);
                        File.Delete(preferencesPath);
                        log.ItemsImported.Add(EnumUtilities.Description(Settings.Preferences));
                    }
                }

                foreach (Settings setting in Categories.Where(c => c != Settings.Preferences && (options.SettingsToImport & c) != 0))
                {
                    bool clear = setting == Settings.Dashboards ? options.ClearExistingDashboards : setting == Settings.UserDefinedPids && options.ClearExistingUserPids;
                    bool overwrite = setting == Settings.Dashboards ? options.OverwriteExistingDashboards : setting != Settings.UserDefinedPids || options.OverwriteExistingUserPids;
                    List<ZipArchiveEntry> entries = archive.Entries.Where(e => belongsTo(e.FullName, setting)).ToList();
                    if (entries.Count == 0)
                        continue;

                    if (clear)
                        foreach (string file in existingFilesOf(setting))
                            File.Delete(file);
                    foreach (ZipArchiveEntry entry in entries)
                    {
                        string path = Path.Combine(ApplicationPaths.ApplicationDataPath, entry.FullName);
                        if (File.Exists(path) && !overwrite)
                            continue;
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        entry.ExtractToFile(path, true);
                    }
                    log.ItemsImported.Add(EnumUtilities.Description(setting));
                }
            }
            return log;
        }

        /// <summary>
        /// The files (or file patterns) and folders of a category other than the preferences, relative to the documents:
        /// the graph layout and graphed items, the logged items, the database of the user-defined PIDs and the saved
        /// vehicles (one file for both), the trip logs, and the dashboards' files with their database.
        /// </summary>
        private static string[] pathsOf(Settings setting)
        {
            switch (setting)
            {
                case Settings.Graphing:
                    return new[] { "GraphSettings.xml", "GraphConfiguration.xml" };
                case Settings.Logging:
                    return new[] { FileProvider.ExtractFilenameFrom(typeof(PidValuesConfiguration)) };
                case Settings.UserDefinedPids:
                case Settings.VehicleDatabase:
                    return new[] { "WelmeBex.db" };
                case Settings.Dashboards:
                    return new[] { FileUtilities.DashboardFileMatchPattern, "Dashboards.db" };
                case Settings.TripStatistics:
                    return new[] { "Trips.log", "Trips" };
                default:
                    return new string[0];
            }
        }

        private static IEnumerable<string> existingFilesOf(Settings setting)
        {
            foreach (string relativePath in pathsOf(setting))
            {
                string path = Path.Combine(ApplicationPaths.ApplicationDataPath, relativePath);
                if (Directory.Exists(path))
                    foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                        yield return file;
                else if (Directory.Exists(ApplicationPaths.ApplicationDataPath))
                    foreach (string file in Directory.GetFiles(ApplicationPaths.ApplicationDataPath, relativePath))
                        yield return file;
            }
        }

        /// <summary>
        /// Whether the zip entry is one of the category's files (or matches one of its patterns), or in one of its folders.
        /// </summary>
        private static bool belongsTo(string entryName, Settings setting)
        {
            return !entryName.Contains("..") && pathsOf(setting).Any(p => FileSystemName.MatchesSimpleExpression(p, entryName, false) || entryName.StartsWith(p + "/", StringComparison.Ordinal));
        }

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
            internal string FilePath { get; set; }

            internal string EntryName { get; set; }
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

        internal List<string> ItemsImported { get { return this.itemsImported; } set { this.itemsImported = value; } }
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

        internal SettingsManager.Settings SettingsToImport { get { return this.settingsToImport; } set { this.settingsToImport = value; } }

        internal bool OverwriteExistingDashboards { get { return this.overwriteExistingDashboards; } set { this.overwriteExistingDashboards = value; } }

        internal bool ClearExistingDashboards { get { return this.clearExistingDashboards; } set { this.clearExistingDashboards = value; } }

        internal bool OverwriteExistingUserPids { get { return this.overwriteExistingUserPids; } set { this.overwriteExistingUserPids = value; } }

        internal bool ClearExistingUserPids { get { return clearExistingUserPids; } set { clearExistingUserPids = value; } }
    }
}
