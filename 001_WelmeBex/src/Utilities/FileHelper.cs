using System.IO;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// File operations of the app.
	/// </summary>
	public static class FileHelper
	{
		#region Public methods

		/// <summary>
		/// Deletes the file; nothing happens when there is none.
		/// </summary>
		public static void DeleteFile(string path)
		{
			if (File.Exists(path))
				File.Delete(path);
		}

		#endregion
	}
}
