using System.IO;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Folders for the app's files, beside those of <see cref="ApplicationPaths"/>.
	/// </summary>
	public static class FileSupplements
	{
		/// <summary>
		/// The folder of the app's temporary files: tmp under the root of the app's files (as a phone app's
		/// sandbox has it). It is not created here.
		/// </summary>
		public static string TemporaryDirectory()
		{
			return Path.Combine(ApplicationPaths.RootPath, "tmp");
		}
	}
}
