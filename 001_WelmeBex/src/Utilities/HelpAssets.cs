using System.IO;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The help pages shipped with the app, in its Help folder.
	/// </summary>
	public sealed class HelpAssets
	{
		#region Public methods

		/// <summary>
		/// The full path of the help file at relativePath (such as "en/Vehicle Support.html").
		/// </summary>
		public string GetPath(string relativePath)
		{
			return Path.Combine(System.AppContext.BaseDirectory, "Help", relativePath);
		}

		#endregion
	}
}
