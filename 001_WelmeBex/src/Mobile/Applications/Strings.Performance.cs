/*
 * Adds to Strings the English texts of the performance screen and quarter-mile results as
 * constants, and an extension method that passes any such key to Localizer.Get for the interface
 * language.
 */
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	internal static partial class Strings
	{
		/// <summary>
		/// The texts of the performance screen and the quarter-mile results, each its own English wording (the key of its translations).
		/// </summary>
		internal static class StringKeys
		{
			/// <summary>
			/// Each text is also its lookup key, so rewording a constant changes what Localizer.Get
			/// is asked for.
			/// </summary>
			internal const string CloseLabel = "Close";
			internal const string PerformanceResultsEmailSubject = "Quarter-mile results";
			internal const string PerformanceResultsEmailSubjectFormat = "Quarter-mile results of {0}";
			internal const string PerformanceResultsLastResultsMessage = "The results of the quarter-mile runs, with the run shown.";
			internal const string QuarterMileResultsLogResultsExported = "Quarter-mile results exported";
			internal const string PerformanceResultsExportDirectoryCleared = "Quarter-mile results: export folder cleared";
			internal const string PerformanceResultsExportDirectoryFailedToClear = "Quarter-mile results: the export folder could not be cleared";
			internal const string PerformanceResultsExportCompressingAndExportingToEmailFormat = "Quarter-mile results: compressing {0} into {1} for e-mail";
			internal const string PerformanceResultsExportCompressionFailed = "Quarter-mile results: the compression failed";
			internal const string SendPerformanceLogButtonTitle = "Send Log";
			internal const string ELMConnectionAttemptingToConnectMessage = "Attempting to connect to the Wi-Fi adapter...";
			/// <summary>
			/// Number then unit: 12.345 with "s" gives "12.3 s", and 3.0 gives "3 s", since 0.#
			/// keeps at most one decimal and drops a trailing zero.
			/// </summary>
			internal const string PerformanceReceivedTemplateText = "{0:0.#} {1}";
			internal const string PerformanceViewQuarterMileFeaturesTitle = "Quarter Mile";
			internal const string PerformanceViewSpeedDistanceFeaturesTitle = "Delta Speed";
			internal const string PerformanceViewMPGEPAFeaturesTitle = "Fuel Economy (EPA)";
			internal const string PerformanceViewMPGFeaturesTitle = "Fuel Economy";
			internal const string PerformanceViewDashboardFeaturesTitle = "Performance";
			internal const string PerformanceWarningMessage = "Time runs only where it is safe and legal: on a closed course, never on public roads.";
		}

		/// <summary>
		/// The text of a key (<see cref="StringKeys"/>) in the language of the user interface.
		/// </summary>
		internal static string LocalizedValue(this string key)
		{
			// As an extension method, a key reads StringKeys.CloseLabel.LocalizedValue(); the key
			// goes unchanged to the same lookup that Strings.Get uses.
			return Localizer.Get(key);
		}
	}
}
