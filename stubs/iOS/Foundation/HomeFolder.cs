// Stand-in of iOS's app sandbox (host): the app's folders live under ~/.welmebex-ios.
using System;
using System.IO;

namespace Foundation
{
	/// <summary>
	/// Where the stand-in keeps the app's files: ~/.welmebex-ios, read from HOME on each use.
	/// </summary>
	internal static class HomeFolder
	{
		/// <summary>
		/// The app's root folder under the user's home folder.
		/// </summary>
		internal static string Root
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.DoNotVerify), ".welmebex-ios"); }
		}
	}
}
