/*
 * Writes logging settings to configuration storage under fixed keys. Each property is write-only,
 * and enums are stored as their int values.
 */
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications
{
    internal class LoggingPreferences : PreferencesBase
    {
        /// <summary>
        /// These keys are internal and static, so other code can read the stored values directly.
        /// </summary>
        internal static readonly string LoggingEnabledKey = "loggingEnabled";
        internal static readonly string LoggingTriggerKey = "loggingTrigger";
        internal static readonly string LoggingControlKey = "loggingControl";
        internal static readonly string LoggingSampleTimeKey = "loggingSampleTime";

        internal bool Enabled
        {
            set
            {
                SetBool(LoggingEnabledKey, value);
            }
        }

        internal LoggingTrigger Trigger
        {
            set
            {
                // Stores the enum's numeric value, so renumbering LoggingTrigger members would
                // change the meaning of values already saved.
                SetInt(LoggingTriggerKey, (int)value);
            }
        }

        internal LoggingControl Control
        {
            set
            {
                SetInt(LoggingControlKey, (int)value);
            }
        }

        internal SampleTime SampleTime
        {
            set
            {
                // SampleTime is stored the same way as an int, and values already saved depend on
                // its numbering.
                SetInt(LoggingSampleTimeKey, (int)value);
            }
        }

        internal LoggingPreferences()
        {
        }
    }
}
