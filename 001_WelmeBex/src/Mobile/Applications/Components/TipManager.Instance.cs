using System;
using Foundation;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The app's tip manager and how it reaches the main thread.
	/// </summary>
	internal partial class TipManager
	{
		private static readonly TipManager instance = new TipManager(Preferences.Current);
		private static readonly NSObject mainThread = new NSObject();

		/// <summary>
		/// The app's tip manager, over the current preferences.
		/// </summary>
		internal static TipManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Runs the function on the main thread, waits for it, and gives its result.
		/// </summary>
		private static T InvokeOnMainThread<T>(Func<T> function)
		{
			T result = default(T);
			mainThread.InvokeOnMainThread(() => result = function());
			return result;
		}
	}
}
