using System;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Shared
{
	/// <summary>
	/// The app's state that the screens share: the main thread, whether a vehicle is being scanned, and the app's
	/// database.
	/// </summary>
	internal sealed class AppModel
	{
		#region Internal properties

		/// <summary>
		/// Whether the vehicle's supported parameters are being found.
		/// </summary>
		internal bool IsScanning { get; set; }

		/// <summary>
		/// The app's database.
		/// </summary>
		internal UnitOfWork DatabaseManager
		{
			get { return OBDSession.UnitOfWork; }
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Queues the action for the main thread, after the delay (in milliseconds) when one is given.
		/// </summary>
		internal void ExecuteOnMainThread(Action action, int delayMilliseconds = 0)
		{
			if (delayMilliseconds <= 0)
				CrossPlatformEventManager.CallOnMainThread(action);
			else
				CrossPlatformEventManager.CallOnMainThreadAfter(action, delayMilliseconds);
		}

		#endregion
	}
}
