using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Keeps the history of the requests the app sent to vehicles, in ScanToolCommands.txt in the app's data
	/// folder (one request a line: the request, a tab, the answer).
	/// </summary>
	public static class PersistentStorageManager
	{
		private static readonly object sync = new object();

		private static string filePath
		{
			get
			{
				return Path.Combine(ApplicationPaths.ApplicationDataPath, "ScanToolCommands.txt");
			}
		}

		/// <summary>
		/// The requests kept, oldest first; null when none has been kept.
		/// </summary>
		public static List<ScanToolCommand> LoadScanToolCommands()
		{
			lock (sync)
			{
				if (!File.Exists(filePath))
					return null;
				return File.ReadAllLines(filePath).Select(line => line.Split('\t')).Select(parts => new ScanToolCommand(parts[0], parts.Length > 1 ? parts[1] : string.Empty)).ToList();
			}
		}

		/// <summary>
		/// Keeps these requests in place of those kept before.
		/// </summary>
		public static void SaveScanToolCommands(List<ScanToolCommand> commands)
		{
			lock (sync)
			{
				Directory.CreateDirectory(ApplicationPaths.ApplicationDataPath);
				File.WriteAllLines(filePath, commands.Select(c => c.Command + "\t" + (c.Response ?? string.Empty).Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ')));
			}
		}
	}
}
