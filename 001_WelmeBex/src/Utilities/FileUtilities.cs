namespace WelmeBex.Utilities
{
	/// <summary>
	/// The names of the app's files.
	/// </summary>
	internal static class FileUtilities
	{
		/// <summary>
		/// The files of dashboard pages (".vdk").
		/// </summary>
		internal const string DashboardFileMatchPattern = "*.vdk";
	}
}
