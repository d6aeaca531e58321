using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace WelmeBex.OBD2.Vehicle
{
	/// <summary>
	/// Keeps the readings of the vehicle's signals.
	/// </summary>
	public sealed class VehicleMonitor
	{
		/// <summary>
		/// The signals and their last readings.
		/// </summary>
		public SignalCollection CurrentSignals { get; } = new SignalCollection();

		/// <summary>
		/// Reads the vehicle speed (service 01 PID 0D, km/h) into the signal. A failed read (not connected, no
		/// answer) leaves the last reading and is written to the trace log.
		/// </summary>
		public static void FetchSpeed(Signal speed)
		{
			try
			{
				IList<EcuMessage> answers = ScanTool.Instance.Request("010D");
				EcuMessage answer = answers.FirstOrDefault(m => !m.IsNegative && m.Data.Length >= 3);
				if (answer != null)
					speed.NumericValue = answer.Data[2];
			}
			catch (ScanToolException ex)
			{
				Trace.WriteLine("Reading the vehicle speed failed: " + ex.Message);
			}
		}
	}
}
