/*
 * Sets up vehicle reporting once, and only outside demo mode. Initialize builds the
 * VehicleReporter, points the VehicleReport data source at three data paths and subscribes to
 * AfterConnectionChanged on AI.BluetoothInterface. From then on, each change into a connected
 * state starts a background synchronization. NotifyVehicleBuildChanged passes a changed vehicle to
 * the same reporter. Both paths use the static vehicleReporter, so Initialize must have created it
 * first.
 */
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Utilities.VehicleReporting;
using VehicleReport = WelmeBex.Resources.VehicleReport;

namespace WelmeBex.Mobile.Applications.Components.VehicleReporting
{
    /// <summary>
    /// Class VehicleReportingHelper is a helper class for
    /// interacting with vehicle reporting.
    /// </summary>
    internal static partial class VehicleReportingHelper
    {
        /// <summary>
        /// Indicates we're initialized.
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        /// Created by Initialize. It stays null before that call, and always in demo mode, where
        /// Initialize does nothing.
        /// </summary>
        private static VehicleReporter vehicleReporter;

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal 
        static 
        void 
        Initialize ()
        {
            // The isInitialized guard turns repeat calls into no-ops, so the connection handler is
            // attached only once. In demo mode the flag is never set, so each call skips the whole
            // setup.
            if (!DemoHelper.IsDemo &&
                !isInitialized)
            {
                vehicleReporter = 
                    new VehicleReporter (
                        AI.BluetoothInterface, 
                        AI.VehicleManagement.VehicleData, 
                        AI.PIDs, 
                        AI.VehicleManagement);

                VehicleReport.InitializeDataSource 
                    (AI.DataPaths.VehicleReportUniqueCodesPath, 
                     AI.DataPaths.VehicleReportSettingsPath,
                     AI.DataPaths.VehicleReportBuildsPath);

                // After this subscription, every later connection change reaches
                // Status_AfterConnectionChanged. Nothing shown here removes it.
                AI.BluetoothInterface.AfterConnectionChanged += 
                    Status_AfterConnectionChanged;

                // Set only after every step above has run. If an earlier step throws, the flag
                // stays false and a later Initialize call tries again.
                isInitialized = true;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void NotifyVehicleBuildChanged (Vehicle vehicle)
        {
          // The reporter call is wrapped in a lambda and handed to InvokeInBackground rather than
          // run inline. The caller therefore does not wait on NotifyChangedVehicle.
          InvokeInBackground (
              () => vehicleReporter.NotifyChangedVehicle (vehicle));
        }

        /// <summary>
        /// Synchronizes the vehicle data.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private 
        static 
        void 
        SynchronizeVehicleData ()
        {
            // Like NotifyVehicleBuildChanged, the synchronization is queued through
            // InvokeInBackground, so the connection event handler returns without running it.
            InvokeInBackground (
                delegate ()
                {
                    vehicleReporter.SynchronizeVehicleData ();
                });
        }

        /// <summary>
        /// Handles connection status changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        [System.Runtime.CompilerServices.MethodImpl (
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void Status_AfterConnectionChanged (
            object sender, 
            WelmeBex.OBD2.ConnectionStateEventArgs e)
        {
            // Only a change into the connected state (CurrentState true) starts a synchronization.
            // Disconnects are ignored.
            if (e.CurrentState)
            {
                SynchronizeVehicleData ();
            }
        }
    }
}
