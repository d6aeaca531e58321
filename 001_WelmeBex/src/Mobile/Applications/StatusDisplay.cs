/*
 * Collects status and error reporting for the app: it logs exceptions and debug text to a
 * DebugLogger rooted in a "Debug" folder, shows error dialogs on the main thread, and keeps one
 * registered dialog viewer. It subscribes to the DebugEnabled preference; turning debugging on
 * enables the logger, forces RobustComm on, and writes a snapshot of preferences, vehicles,
 * calculations, licence features and custom ratios into the log.
 */
using System;
using System.Collections.Generic;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;
using System.IO;
using Foundation;
using WelmeBex.Shared.Utilities;
using WelmeBex.Shared.Localization;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Shared.InAppPurchasing;

namespace WelmeBex.Mobile.Applications
{
    internal partial class StatusDisplay : IStatusLog
    {
        /// <summary>
        /// Holds at most one registered viewer; it is set by Register and cleared by Unregister
        /// only when the same instance is passed.
        /// </summary>
        IDialogDisplay communicationErrorViewer;
        DebugLogger debugLogger;

        internal StatusDisplay(string externalFilesDirectory)
        {
            // All debug output goes under the "Debug" subfolder of the external files directory.
            DebugDirectory = Path.Combine(externalFilesDirectory, "Debug");

            debugLogger = new DebugLogger(DebugDirectory);

            // The handler stays attached for the life of this object; nothing shown detaches it.
            Preferences.DebugEnabled.ValueChanged += HandleDebugEnabledChanged;
        }

        internal string DebugDirectory { get; }

        internal DebugLogger DebugLogger
        {
            get { return debugLogger; }
        }

        internal IDialogDisplay DialogDisplay
        {
            get { return communicationErrorViewer; }
        }

        internal void ClearLogs()
        {
            if (!Directory.Exists(DebugDirectory))
                return;

            // Deletes only subfolders, recursively; files sitting directly in the Debug folder are
            // kept.
            foreach (var s in Directory.GetDirectories(DebugDirectory))
            {
                Directory.Delete(s, true);
            }
        }

        internal void Shutdown()
        {
            // After Shutdown the logger is disposed, so further logging calls go to a disposed
            // object.
            debugLogger.Dispose();
        }

        public void AddMessage(string message)
        {
            StatusMessage sm = new StatusMessage(message);
            addStatusMesssage(sm);
        }

        void addStatusMesssage(StatusMessage message)
        {
        }

        /// <summary>
        /// Has an event-handler shape so it can be attached to an error event; the sender argument
        /// is ignored.
        /// </summary>
        internal void DisplayError(object nothing, Exception ex)
        {
            DisplayError(ex);
        }

        internal void DisplayError(Exception ex)
        {
            // The exception is logged before the dialog is requested.
            LogError(ex);
            DisplayErrorDialog(ex);
        }

        internal void DisplayErrorDialog(Exception ex)
        {
            // The message is read here and captured by the closure, so only the string is used on
            // the main thread.
            string errorMessage = ex.Message;


            InvokeOnMainThread(() =>
             {
                 IDialogDisplay dialog = GetDisplay();
                 dialog.ShowErrorDialog(errorMessage);
             });


        }

        public void LogError(Exception ex)
        {
            // ex may be null, and then errorMessage is null too.
            string errorMessage = ex?.Message;

            InvokeOnMainThread(LanguageKeys.Error, errorMessage, () =>
             {
                 debugLogger.LogException(ex);
             });
        }

        internal void LogErrorDebug(Exception ex, string context = null)
        {
            // The context line is written before the exception, so it appears just above it in the
            // debug log.
            if (string.IsNullOrEmpty(context) == false)
                debugLogger.LogDebug("Error Context: " + context);

            LogError(ex);
        }

        public void AddDebugMessage(string message)
        {
            StatusMessage sm = new StatusMessage(message);
            // Routes the text through StatusMessage and logs its Message property.
            debugLogger.LogDebug(sm.Message);
        }

        internal void RegisterCommunicationErrorViewer(IDialogDisplay dialogDisplay)
        {
            communicationErrorViewer = dialogDisplay;
        }

        internal void UnregisterCommunicationErrorViewer(IDialogDisplay dialogDisplay)
        {
            // A stale viewer cannot clear a newer registration; Unregister with any other instance
            // does nothing.
            if (communicationErrorViewer == dialogDisplay)
            {
                communicationErrorViewer = null;
            }
        }

        void HandleDebugEnabledChanged(object sender, BoolChangedEventArgs e)
        {
            // The logger's Enabled flag follows the preference both on and off, but the snapshot
            // below is written only when it turns on.
            debugLogger.Enabled = e.NewValue;

            if(e.NewValue)
            {
                // Turning debugging on also turns RobustComm on.
                Preferences.RobustComm.SetValue(true, true);

                //add debug info to the log about the state of the app.
                debugLogger.LogPreferences(new List<Tuple<string, string, string>>() { Tuple.Create("AppPreferences", "RobustComm", Preferences.RobustComm.Value.ToString()),
                    Tuple.Create("AppPreferences", "ShowExportMessage", Preferences.ShowExportMessage.Value.ToString()),
                    Tuple.Create("AppPreferences", "OBDGraphBackgroundDarkness", Preferences.OBDGraphBackgroundDarkness.Value.ToString()),
                    Tuple.Create("AppPreferences", "HideMilesMenu", Preferences.HideMilesMenu.Value.ToString()),
                    Tuple.Create("AppPreferences", "DemoMode", Preferences.DemoMode.Value.ToString()),
                    Tuple.Create("AppPreferences", "ShowAdvancedScreens", Preferences.ShowAdvancedScreens.Value.ToString()),
                    Tuple.Create("AppPreferences", "HideVoltageWarning", Preferences.HideVoltageWarning.Value.ToString()),
                    Tuple.Create("AppPreferences", "Protocol", Preferences.Protocol.Value.ToString()),
                    Tuple.Create("AppPreferences", "NumberSampleAveragesString", Preferences.NumberSampleAveragesString.Value)});

                // ProvideExtraInformation is called on the main thread.
                InvokeOnMainThread(() => AdvancedUI.ProvideExtraInformation());

                debugLogger.LogVehicles(StoredPreferences.VehicleNames.Value, StoredPreferences.VehicleInformation.Value);

                debugLogger.LogStoredCalcuations(StoredPreferences.StoredCalculatations.Value);

                debugLogger.LogProductTour();

                debugLogger.LogLicenseFeatures(Preferences.LicenseFeatureInformation.Value);

                debugLogger.LogCustomRatios(CustomRatiosStorage.Get());
            }
        }
    }
}
