using System;
using System.Globalization;
using System.IO;
using WelmeBex.OBD2.Logging;

namespace WelmeBex.OBD2.DataCapture
{
	/// <summary>
	/// Captures what the scan tool reports while connected (its connection messages) to a CSV file: one
	/// "time,message" line each, from StartCapture to StopCapture.
	/// </summary>
	public sealed class RegionCaptureLog
	{
		private static readonly RegionCaptureLog instance = new RegionCaptureLog();

		private readonly object sync = new object();
		private StreamWriter writer;

		private RegionCaptureLog()
		{
			MessageLog.Instance.ConnectionMessageAvailable += this.MessageLog_ConnectionMessageAvailable;
		}

		/// <summary>
		/// The app's capture.
		/// </summary>
		public static RegionCaptureLog Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// The vehicle of the capture in progress; null when none is in progress.
		/// </summary>
		public WelmeBex.Utilities.VehicleManagement.Vehicle Vehicle { get; private set; }

		/// <summary>
		/// Starts capturing to a new file at the path (a capture in progress is stopped first).
		/// </summary>
		public void StartCapture(string filePath, WelmeBex.Utilities.VehicleManagement.Vehicle vehicle)
		{
			lock (this.sync)
			{
				this.StopCapture();
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
				this.writer = new StreamWriter(filePath);
				this.writer.WriteLine("Time,Message");
				this.Vehicle = vehicle;
			}
		}

		/// <summary>
		/// Ends the capture in progress and closes its file; without one, nothing happens.
		/// </summary>
		public void StopCapture()
		{
			lock (this.sync)
			{
				if (this.writer == null)
					return;
				this.writer.Dispose();
				this.writer = null;
				this.Vehicle = null;
			}
		}

		private void MessageLog_ConnectionMessageAvailable(object sender, MessageLogEventArgs e)
		{
			lock (this.sync)
			{
				if (this.writer == null)
					return;
				this.writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:o},\"{1}\"", e.Message.Time, e.Message.Message.Replace("\"", "\"\"")));
				this.writer.Flush();
			}
		}
	}
}
