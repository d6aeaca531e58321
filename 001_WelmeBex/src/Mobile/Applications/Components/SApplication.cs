using System.Reflection;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Facts about the running application.
	/// </summary>
	internal static class SApplication
	{
		/// <summary>
		/// The application's version, as its assembly carries it (e.g. "1.0.0").
		/// </summary>
		internal static string GetApplicationVersionString()
		{
			Assembly assembly = typeof(SApplication).Assembly;
			AssemblyInformationalVersionAttribute informational = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
			return informational != null ? informational.InformationalVersion.Split('+')[0] : assembly.GetName().Version.ToString();
		}
	}
}
