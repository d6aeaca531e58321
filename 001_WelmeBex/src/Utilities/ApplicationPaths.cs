using System;
using System.IO;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Folders of the app's own files. They all lie under one root folder in the user's home
	/// folder, laid out like a phone app's sandbox: Documents for the data the app keeps,
	/// Library/Caches for files that can be made again (logs), Library/Preferences for settings.
	/// The folders are not created here; whoever writes a file creates its folder.
	/// </summary>
	public static class ApplicationPaths
	{
		#region Private constants

		private const string RootFolderName = ".welmebex";

		#endregion

		#region Public properties

		/// <summary>
		/// The root of the app's files: ~/.welmebex, where ~ is the user's home folder (HOME).
		/// </summary>
		public static string RootPath
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), RootFolderName);
			}
		}

		/// <summary>
		/// The folder of the data the app keeps (settings files, logs of vehicle data): Documents
		/// under the root.
		/// </summary>
		public static string ApplicationDataPath
		{
			get
			{
				return Path.Combine(RootPath, "Documents");
			}
		}

		/// <summary>
		/// The folder of files that can be made again, such as the app's log: Library/Caches under
		/// the root.
		/// </summary>
		public static string CachesPath
		{
			get
			{
				return Path.Combine(RootPath, "Library", "Caches");
			}
		}

		/// <summary>
		/// The folder of the preferences file: Library/Preferences under the root.
		/// </summary>
		public static string PreferencesPath
		{
			get
			{
				return Path.Combine(RootPath, "Library", "Preferences");
			}
		}

		#endregion
	}
}
