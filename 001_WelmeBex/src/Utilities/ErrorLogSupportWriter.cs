using System;
using System.Globalization;
using System.IO;
using UIKit;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Writes the support log that a support mail attaches: the app, the device and the time, then the app's log.
	/// </summary>
	public sealed class ErrorLogSupportWriter
	{
		#region Public properties

		/// <summary>
		/// The app's support log writer.
		/// </summary>
		public static ErrorLogSupportWriter Instance { get; } = new ErrorLogSupportWriter();

		/// <summary>
		/// Where the support log is written: Logs/Support.log in the app's caches folder.
		/// </summary>
		public static string SupportLogPath
		{
			get { return Path.Combine(ApplicationPaths.CachesPath, "Logs", "Support.log"); }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Writes the support log; false when it cannot be written (or the app's log cannot be read).
		/// </summary>
		public bool WriteSupportLog()
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(SupportLogPath));
				File.WriteAllText(SupportLogPath, this.SupportLogText);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// The text of the support log: the app, the device and the time, then the app's log. Throws an
		/// IOException when the app's log cannot be read.
		/// </summary>
		public string SupportLogText
		{
			get
			{
				UIDevice device = UIDevice.CurrentDevice;
				string header = string.Format(CultureInfo.InvariantCulture, "{0} on {1}, {2} {3}, {4:yyyy-MM-dd HH:mm:ss}{5}",
					Information.PartNumberText, device.Model, device.SystemName, device.SystemVersion, DateTime.Now, Environment.NewLine);
				return File.Exists(Global.LogHandler.FilePath) ? header + File.ReadAllText(Global.LogHandler.FilePath) : header;
			}
		}

		#endregion
	}
}
