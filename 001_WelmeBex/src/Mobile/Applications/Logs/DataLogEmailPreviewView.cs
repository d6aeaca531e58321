using System;
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// The preview of a data log about to be shared: the review screen of the log file (its name and
	/// how many lines of values it holds) with the action button, which closes the preview and hands the log to the
	/// share sheet (<see cref="FileShareHelper"/>).
	/// </summary>
	public class DataLogEmailPreviewView : CSVExportReviewViewController
	{
		/// <summary>
		/// The preview of the log at csvFilePath, titled with its name.
		/// </summary>
		public DataLogEmailPreviewView(string csvFilePath, string dataLogName)
		{
			this.ReviewFile = CSVLogFile.FromPath(csvFilePath);
			this.Title = dataLogName;
			this.ReviewControllerFinished += (sender, e) => this.DismissViewController(true, () => FileShareHelper.Share(Globals.CurrentController, csvFilePath));
		}
	}
}
