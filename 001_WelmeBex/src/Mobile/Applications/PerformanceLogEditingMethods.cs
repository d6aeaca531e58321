using System.IO;
using System.Linq;
using UIKit;
using WelmeBex.Mobile.Applications.Logs;
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The data logs as the performance screen offers them.
	/// </summary>
	internal static class PerformanceLogEditingMethods
	{
		/// <summary>
		/// Shows, over the screen, the preview of the newest data log of the last vehicle connected (the log of its
		/// last connection), from which it is shared; nothing when the vehicle has no log.
		/// </summary>
		internal static void ReviewLastActiveConnectionLog(UIViewController controller)
		{
			CSVLogVehicle vehicle = CSVLogManager.Vehicle;
			string path = vehicle == null ? null : vehicle.LogFilePaths.OrderBy(p => Path.GetFileName(p)).LastOrDefault();
			if (path != null)
				controller.PresentViewController(new DataLogEmailPreviewView(path, CSVLogFile.FromPath(path).DataLogName), true, null);
		}
	}
}
