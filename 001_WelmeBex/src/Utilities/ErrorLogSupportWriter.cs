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
			UIDevice device = UIDevice.CurrentDevice;
			string header = string.Format(CultureInfo.InvariantCulture, "{0} on {1}, {2} {3}, {4:yyyy-MM-dd HH:mm:ss}{5}",
				Information.PartNumberText, device.Model, device.SystemName, device.SystemVersion, DateTime.Now, Environment.NewLine);
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(SupportLogPath));
				File.WriteAllText(SupportLogPath, header);
				if (File.Exists(Global.LogHandler.FilePath))
					File.AppendAllText(SupportLogPath, File.ReadAllText(Global.LogHandler.FilePath));
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		#endregion
	}
}
