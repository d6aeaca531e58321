using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace WelmeBex.Tests
{
	/// <summary>
	/// Points HOME at a temporary folder for the whole test process, so that the app's files (~/.welmebex, and the
	/// host's ~/.welmebex-ios) never touch the user's own; the folder goes when the process ends.
	/// </summary>
	internal static class TestHome
	{
		[ModuleInitializer]
		internal static void Use()
		{
			string home = Path.Combine(Path.GetTempPath(), "welmebex-tests-home-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(home);
			Environment.SetEnvironmentVariable("HOME", home);
			AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
			{
				try
				{
					Directory.Delete(home, true);
				}
				catch (IOException)
				{
				}
			};
		}
	}
}
