using System;
using Foundation;

namespace WelmeBex.Mobile.Applications.Components.VehicleReporting
{
    /// <summary>
    /// The background work of the vehicle reporting helper.
    /// </summary>
    internal static partial class VehicleReportingHelper
    {
        /// <summary>
        /// The object whose background thread the reporting work runs on.
        /// </summary>
        private static readonly NSObject backgroundObject = new NSObject ();

        /// <summary>
        /// Runs the action on a background thread and returns at once.
        /// </summary>
        private static void InvokeInBackground (Action action)
        {
            backgroundObject.InvokeInBackground (action);
        }
    }
}
