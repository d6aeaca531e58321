using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The status messages that the app's parts post.
	/// </summary>
	internal partial class StatusDisplay
	{
		#region Internal methods

		/// <summary>
		/// Posts message as the status of subscriber (a <see cref="StatusSubscriber"/> value): it goes to the
		/// app's log, marked with the subscriber.
		/// </summary>
		internal void Push(int subscriber, StatusMessage message)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, "{0}: {1}", (StatusSubscriber)subscriber, message.Message);
		}

		#endregion
	}
}
