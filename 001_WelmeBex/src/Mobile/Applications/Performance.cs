using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.SolutionAssembly.OBD2Methods;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The scan tool's connection and the live values as the performance screen's gauges follow them.
	/// </summary>
	internal static class Performance
	{
		/// <summary>
		/// The monitor of the live values (<see cref="OBD2Methods.PIDMonitor"/>).
		/// </summary>
		internal static DorsaRioSharedDataObject PIDMonitor
		{
			get { return OBD2Methods.PIDMonitor; }
		}

		/// <summary>
		/// Whether the connection is up and running.
		/// </summary>
		internal static bool IsConnectionEstablished()
		{
			return OBD2Methods.ConnectionStatus.IsReady();
		}

		/// <summary>
		/// Whether a connection is being made (<see cref="ConnectionMethods.IsConnecting"/>).
		/// </summary>
		internal static bool IsConnectionAttemptEstablishing()
		{
			return ConnectionMethods.IsConnecting;
		}
	}
}
