using System;
using System.IO;
using System.Linq;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Helpers for the app's files.
	/// </summary>
	public static class IOUtilities
	{
		/// <summary>
		/// The files of a folder whose extension (e.g. ".csv", any case) is one of those given, sorted; with their
		/// full paths, or only their names. None when the folder is not there.
		/// </summary>
		public static string[] GetFilteredFileList(string directory, string[] extensions, bool fullPaths)
		{
			if (!Directory.Exists(directory))
				return new string[0];
			return Directory.GetFiles(directory)
				.Where(file => extensions.Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase))
				.Select(file => fullPaths ? file : Path.GetFileName(file))
				.OrderBy(file => file, StringComparer.Ordinal)
				.ToArray();
		}
	}
}
