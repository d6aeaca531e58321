using System;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The status display as the log of the app's parts (<see cref="IStatusLog"/>): the lines go to the app's log.
	/// </summary>
	internal partial class StatusDisplay : IStatusLog
	{
		#region IStatusLog

		public void Debug(string message)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, message);
		}

		public void Info(string message)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, message);
		}

		public void Error(string message)
		{
			Global.LogHandler.Log(LogLevels.WARNING, message);
		}

		public void AddToLog(string message)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, message);
		}

		public void AddExceptionInfoToLog(Exception exception)
		{
			Global.LogHandler.Log(LogLevels.WARNING, exception.ToString());
		}

		#endregion
	}
}
