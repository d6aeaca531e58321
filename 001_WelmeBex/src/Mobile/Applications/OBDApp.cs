using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The app's texts of the performance timers.
	/// </summary>
	internal static class OBDApp
	{
		/// <summary>
		/// The texts of a timer's status and buttons.
		/// </summary>
		internal static class Text
		{
			/// <summary>
			/// Started; no speed has arrived yet.
			/// </summary>
			internal static string AcquiringPIDs
			{
				get { return Localizer.S("Reading the vehicle speed..."); }
			}

			/// <summary>
			/// The vehicle gives no speed.
			/// </summary>
			internal static string WaitingForValidPIDs
			{
				get { return Localizer.S("Waiting for a valid vehicle speed..."); }
			}

			/// <summary>
			/// Waiting for the run to begin.
			/// </summary>
			internal static string WaitingForStart
			{
				get { return Localizer.S("Ready: start the run from standstill"); }
			}

			/// <summary>
			/// A run is timed.
			/// </summary>
			internal static string WaitingForFinish
			{
				get { return Localizer.S("Timing the run..."); }
			}

			/// <summary>
			/// The timer stopped.
			/// </summary>
			internal static string Stopped
			{
				get { return Localizer.S("Stopped"); }
			}

			/// <summary>
			/// The start button after a run.
			/// </summary>
			internal static string ResetRun
			{
				get { return Localizer.S("Reset Run"); }
			}
		}
	}
}
