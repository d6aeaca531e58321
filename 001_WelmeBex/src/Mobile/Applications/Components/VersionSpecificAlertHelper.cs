/*
 * Describes alerts tied to an app version. Each VersionSpecificAlert pairs a version with a
 * message and a condition delegate. The class also declares three format strings for a main
 * header, sections and paragraphs, and a nested class meant to hold condition checks.
 */
using Foundation;
using WelmeBex.OBD2;
using WelmeBex.Resources.General;
using WelmeBex.Shared.InAppPurchasing;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.TripManagement;
using System;

namespace WelmeBex.Mobile.Applications.Components
{
    internal static class VersionSpecificAlertHelper
    {
        private static readonly string SectionFormatString;
        private static readonly string ParagraphFormatString;
        private static readonly string MainHeaderFormatString;

        /// <summary>
        /// Immutable once built, because its setters are private and only the constructor assigns
        /// them.
        /// </summary>
        private class VersionSpecificAlert
        {
            internal VersionSpecificAlert(Version alertVersion, string alertMessage, Func<bool> alertConditions)
            {
                this.AlertVersion = alertVersion;
                this.AlertMessage = alertMessage;
                this.AlertConditions = alertConditions;
            }

            internal Version AlertVersion { get; private set; }

            internal string AlertMessage { get; private set; }

            /// <summary>
            /// Stored as a delegate, so the condition is evaluated whenever a reader invokes it,
            /// not when the alert is created.
            /// </summary>
            internal Func<bool> AlertConditions { get; private set; }
        }

        private static class VersionSpecificAlertConditions
        {
        }
    }
}
