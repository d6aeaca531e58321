using System.IO;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The folders of the user's files.
	/// </summary>
	internal static class FileSystemService
	{
		/// <summary>
		/// The user's documents (made if missing).
		/// </summary>
		internal static string UserDocumentsFolderPath
		{
			get { return Directory.CreateDirectory(ApplicationPaths.ApplicationDataPath).FullName; }
		}
	}
}
