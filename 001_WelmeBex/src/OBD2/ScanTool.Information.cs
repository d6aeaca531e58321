using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using WelmeBex.Resources;
using NameValueRow = WelmeBex.Mobile.Applications.InformationView.NameValueRow;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// What the scan tool tells of itself, its adapter and the vehicle's ECUs, and how fast it reads the live values.
	/// </summary>
	public sealed partial class ScanTool
	{
		#region Events

		/// <summary>
		/// Raised (on the polling thread) after each frame of live values, with its timing.
		/// </summary>
		public static event EventHandler<PIDMonitorTimingEventArgs> NewPIDTimingAvailable;

		#endregion

		#region Internal properties

		/// <summary>
		/// The application, the adapter's address, the vehicle's VIN and the connection retries.
		/// </summary>
		internal static List<NameValueRow> GeneralInformation
		{
			get
			{
				ScanTool scanTool = Instance;
				WiFiPortDescriptor port = scanTool.CommunicationSettings.Port;
				return new List<NameValueRow>
				{
					new NameValueRow(Localizer.S("Application"), Information.PartNumberText),
					new NameValueRow(Localizer.S("Adapter address"), port.IsSet ? port.IPAddress + ":" + port.TcpPort : string.Empty),
					new NameValueRow(Localizer.S("VIN"), scanTool.ConnectionDetails.Vin ?? string.Empty),
					new NameValueRow(Localizer.S("Connection retries"), scanTool.RetryCount.ToString()),
				};
			}
		}

		/// <summary>
		/// The adapter (identification, firmware version, description, battery voltage, protocol), the ECUs that
		/// answer and the one selected, and the live values' polling: the refresh rate (row 6), the supported and
		/// polled parameters, and the adapter's errors (row 10). The adapter is asked for the voltage and protocol,
		/// so this may block; without a connection the values are empty.
		/// </summary>
		internal static List<NameValueRow> ECUInformation
		{
			get
			{
				ScanTool scanTool = Instance;
				IElmDevice device = scanTool.GetElmDevice();
				Session current;
				lock (scanTool.sync)
				{
					current = scanTool.session;
				}
				EcuId selected = scanTool.SelectedEcu;
				return new List<NameValueRow>
				{
					new NameValueRow(Localizer.S("Adapter"), device != null ? device.Identification : string.Empty, true),
					new NameValueRow(Localizer.S("Firmware version"), device != null ? device.Version : string.Empty, true),
					new NameValueRow(Localizer.S("Description"), device != null ? device.Description : string.Empty, true),
					new NameValueRow(Localizer.S("Battery voltage"), scanTool.AskAdapter(current, "ATRV") ?? string.Empty, true),
					new NameValueRow(Localizer.S("Protocol"), scanTool.AskAdapter(current, "ATDP") ?? string.Empty, true),
					new NameValueRow(Localizer.S("ECUs"), string.Join(", ", scanTool.AnsweringEcus.Select(e => e.DisplayTitle)), true),
					new NameValueRow(Localizer.S("Refresh rate"), current != null && current.MillisecondsPerPID > 0 ? $"{current.MillisecondsPerPID:F0} ms" : string.Empty, true),
					new NameValueRow(Localizer.S("Selected ECU"), selected != null && !selected.IsUnknown ? selected.DisplayTitle : string.Empty, true),
					new NameValueRow(Localizer.S("Supported PIDs"), current != null ? PID.All.Count(pid => scanTool.CachedPids.Supports(pid)).ToString() : string.Empty, true),
					new NameValueRow(Localizer.S("PIDs polled"), current != null ? PID.All.Count(pid => pid.IsSent).ToString() : string.Empty, true),
					new NameValueRow(Localizer.S("Adapter errors"), current != null ? current.AdapterErrorCount.ToString() : string.Empty, true),
				};
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Records how long each parameter of a frame of live values took to read, and tells the subscribers of
		/// <see cref="NewPIDTimingAvailable"/> (on the calling thread).
		/// </summary>
		internal void ReportPIDTiming(double millisecondsPerPID)
		{
			Session current;
			lock (this.sync)
			{
				current = this.session;
			}
			if (current == null)
				return;

			current.MillisecondsPerPID = millisecondsPerPID;
			this.Raise(NewPIDTimingAvailable, new PIDMonitorTimingEventArgs(millisecondsPerPID, current.AdapterErrorCount));
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The adapter's answer to an AT command over the connection; null without one, or when the adapter does
		/// not answer.
		/// </summary>
		private string AskAdapter(Session current, string command)
		{
			if (current == null)
				return null;
			try
			{
				return FirstLine(this.Exchange(current.Link, command, current.CommandTimeout, CancellationToken.None, current.LogData), command);
			}
			catch (ScanToolException ex)
			{
				Trace.WriteLine("The adapter did not answer " + command + ": " + ex.Message);
				return null;
			}
		}

		#endregion
	}
}
