using System.Reflection;
using WelmeBex.Mobile.Applications.Diagnostics;

using UIKit;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Facts about the running application.
	/// </summary>
	internal static class SApplication
	{
		private static readonly DiagnosticReport diagnosticReport = new DiagnosticReport();

		/// <summary>
		/// The number of the scan tool's connection (each connection has a new one).
		/// </summary>
		internal static int ConnectionId
		{
			get { return WelmeBex.OBD2.ScanTool.Instance.ConnectionAttempt; }
		}

		/// <summary>
		/// How the last read of the diagnostic report went.
		/// </summary>
		internal static DiagnosticItemState LastDiagnosticScanState { get; set; }

		/// <summary>
		/// The app's diagnostic report of the connected vehicle.
		/// </summary>
		internal static DiagnosticReport GetDiagnosticReport()
		{
			return diagnosticReport;
		}

		/// <summary>
		/// The application's version, as its assembly carries it (e.g. "1.0.0").
		/// </summary>
		internal static string GetApplicationVersionString()
		{
			Assembly assembly = typeof(SApplication).Assembly;
			AssemblyInformationalVersionAttribute informational = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
			return informational != null ? informational.InformationalVersion.Split('+')[0] : assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// The app's see-through white (the glass over gauges).
		/// </summary>
		internal static UIColor GetTransparentWhiteUIColor()
		{
			return UIColor.FromWhiteAlpha(1, 0.25f);
		}

		/// <summary>
		/// The app's white background.
		/// </summary>
		internal static UIColor GetWhiteBackgroundUIColor()
		{
			return UIColor.White;
		}

		/// <summary>
		/// The app's black.
		/// </summary>
		internal static UIColor GetBlackUIColor()
		{
			return UIColor.Black;
		}

		/// <summary>
		/// The app's first shade of black, a little lighter than black.
		/// </summary>
		internal static UIColor GetBlack1UIColor()
		{
			return UIColor.FromWhiteAlpha(0.1f, 1);
		}

		/// <summary>
		/// The app's second shade of black, lighter than the first.
		/// </summary>
		internal static UIColor GetBlack2UIColor()
		{
			return UIColor.FromWhiteAlpha(0.2f, 1);
		}
	}
}
