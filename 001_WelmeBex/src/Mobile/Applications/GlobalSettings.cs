using Foundation;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Settings of the whole app, kept in the user defaults.
	/// </summary>
	public static partial class GlobalSettings
	{
		private const string OwnerOnlyFilesKey = "GlobalSettings.OwnerOnlyFiles";
		private static bool? ownerOnlyFiles;

		/// <summary>
		/// The default confidentiality of the files the app saves: whether only their owner can read them.
		/// </summary>
		public static bool OwnerOnlyFiles
		{
			get { return ownerOnlyFiles ?? (ownerOnlyFiles = NSUserDefaults.StandardUserDefaults.BoolForKey(OwnerOnlyFilesKey)).Value; }
			set { ownerOnlyFiles = value; }
		}

		/// <summary>
		/// Keeps the settings in the user defaults.
		/// </summary>
		public static void WriteSettingsToDefaultsStore()
		{
			NSUserDefaults.StandardUserDefaults.SetBool(OwnerOnlyFiles, OwnerOnlyFilesKey);
			NSUserDefaults.StandardUserDefaults.Synchronize();
		}
	}

	/// <summary>
	/// The confidentiality a file chooser now sets for the files it saves.
	/// </summary>
	public class ConfidentialityOptionsChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// The options: whether only the owner can read the files.
		/// </summary>
		public ConfidentialityOptionsChangedEventArgs(bool ownerOnly)
		{
			this.OwnerOnly = ownerOnly;
		}

		/// <summary>
		/// Whether only the owner can read the files.
		/// </summary>
		public bool OwnerOnly { get; }
	}
}
