namespace WelmeBex.Mobile.Applications.iOS.WatchKit {
    #region Using Directives


    #endregion Using Directives
}

#region Enumerations

namespace WelmeBex.Mobile.Applications.iOS.WatchKit {
    /// <summary>
    /// Codes for requests from a Watch
    /// </summary>
    public enum WatchRequestCode {

        /// <summary>
        /// Normally sent as the last request, signals that the app can go into background now
        /// </summary>
        Wakeup,

        /// <summary>
        /// Retrieves the connected/disconnected state of the app
        /// </summary>
        GetIsConnnected,

        /// <summary>
        /// Contains a PID to read, return the value of
        /// </summary>
        ReadPid,

        /// <summary>
        /// Returns the last known device info of a parked trip
        /// </summary>
        GetLastParkedInformation,

        /// <summary>
        /// Returns the last 3 trip stats
        /// </summary>
        GetLastTripStats,

        /// <summary>
        /// Returns the last 3 trip vehicle health
        /// </summary>
        GetVehicleHealth,


        /// <summary>
        /// Schedules a notification
        /// </summary>
        ScheduleNotification,


        /// <summary>
        /// Clears notifications
        /// </summary>
        ClearNotifications,

        /// <summary>
        /// Starts the battery monitoring, or makes sure it is still going
        /// </summary>
        BeginMonitoring,

        /// <summary>
        /// Returns the day's battery results
        /// </summary>
        Update,

        /// <summary>
        /// Asks for permission to show notifications
        /// </summary>
        SubscribeNotifications,

        /// <summary>
        /// Clears the notifications already shown
        /// </summary>
        UnsubscribeNotifications,

        /// <summary>
        /// Carries a message of a watch screen for the phone to answer (WatchKitMessageKeys)
        /// </summary>
        SendMessage,
    }
#endregion Enumerations
}


#region Response Data Types

namespace WelmeBex.Mobile.Applications.iOS.WatchKit {

        /// <summary>
        /// The response to a watch request whose answer is a single true or false, such as the
        /// connected state.
        /// </summary>
        public class BoolWatchKitResponse : WatchKitResponse {
            /// <summary>
            /// Holds the bool that is sent back to the watch.
            /// </summary>
            private bool responseValue;

            /// <summary>
            /// The answer to the request with the given code.
            /// </summary>
            public BoolWatchKitResponse(WatchRequestCode requestCode, bool responseValue) : base(requestCode) {
                this.responseValue = responseValue;
            }

            /// <summary>
            /// The answer under the key "Value".
            /// </summary>
            public override Foundation.NSDictionary<Foundation.NSString, Foundation.NSObject> GetResponse() {
                return Foundation.NSDictionary<Foundation.NSString, Foundation.NSObject>.FromObjectsAndKeys(
                    new Foundation.NSObject[] { Foundation.NSNumber.FromBoolean(responseValue) }, new[] { new Foundation.NSString("Value") }, 1);
            }
        }

    #endregion Response Data Types
}
