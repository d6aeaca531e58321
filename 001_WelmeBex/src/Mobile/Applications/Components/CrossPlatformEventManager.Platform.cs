using System;
using System.IO;
using System.Threading.Tasks;
using Foundation;
using SystemConfiguration;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The platform's part of the app-wide services: the main thread, the paths of the app's files, the Wi-Fi
	/// network the device is on, and the dialog display of the screen in front.
	/// </summary>
	internal static partial class CrossPlatformEventManager
	{
		#region Private fields

		private static readonly NSObject mainThread = new NSObject();
		private static readonly FilePathManager pathManager = new FilePathManager();
		private static readonly WifiSsidController ssidController = new WifiSsidController();
		private static readonly IDialogDisplay foregroundDialogDisplay = new DialogDisplay();

		#endregion

		#region Internal members

		/// <summary>
		/// Builds the paths of the app's files.
		/// </summary>
		internal static FilePathManager PathManager
		{
			get
			{
				return pathManager;
			}
		}

		/// <summary>
		/// Tells the Wi-Fi network the device is on.
		/// </summary>
		internal static WifiSsidController SsidController
		{
			get
			{
				return ssidController;
			}
		}

		/// <summary>
		/// The dialog display of the screen in front: it shows its dialogs over whatever screen is on top.
		/// </summary>
		internal static IDialogDisplay CurrentApplicationForegroundView
		{
			get
			{
				return foregroundDialogDisplay;
			}
		}

		/// <summary>
		/// Queues the work for the main thread and returns at once.
		/// </summary>
		internal static void CallOnMainThread(Action work)
		{
			mainThread.BeginInvokeOnMainThread(work);
		}

		/// <summary>
		/// Queues the work for the main thread once <paramref name="delayMilliseconds"/> have passed, and returns at once.
		/// </summary>
		internal static void CallOnMainThreadAfter(Action work, int delayMilliseconds)
		{
			Task.Delay(delayMilliseconds).ContinueWith(t => CallOnMainThread(work));
		}

		#endregion

		#region Nested types

		/// <summary>
		/// Builds the paths of the app's files.
		/// </summary>
		internal sealed class FilePathManager
		{
			/// <summary>
			/// The path made of the parts in order; a part that is a full path starts the path again.
			/// </summary>
			internal string GetFilePath(params string[] parts)
			{
				return Path.Combine(parts);
			}
		}

		/// <summary>
		/// Tells the Wi-Fi network the device is on.
		/// </summary>
		internal sealed class WifiSsidController
		{
			/// <summary>
			/// The name (SSID) of the Wi-Fi network the device is on; empty when it is on none, or the platform
			/// does not tell.
			/// </summary>
			internal string GetCurrentSsid()
			{
				NSDictionary info;
				if (CaptiveNetwork.TryCopyCurrentNetworkInfo("en0", out info) != StatusCode.OK || info == null)
					return string.Empty;
				NSObject ssid = info[CaptiveNetwork.NetworkInfoKeySSID];
				return ssid != null ? ssid.ToString() : string.Empty;
			}
		}

		#endregion
	}
}
