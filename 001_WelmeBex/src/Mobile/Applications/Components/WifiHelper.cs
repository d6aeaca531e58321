/*
 * Exposes a public SSID-change event backed by a private event, along with a registration flag and
 * a default Wi-Fi device property.
 */
using System;
using System.Net.Sockets;
using CoreFoundation;
using UIKit;
using System.Runtime.Serialization.Json;
using CoreGraphics;
using WelmeBex.OBD2;
using CoreLocation;
using Foundation;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Logging;
using WelmeBex.Resources.General;

namespace WelmeBex.Mobile.Applications.Components
{
	internal static class WifiHelper
	{
		#region Properties

		private static bool isRegistered = false;

		#endregion

		#region Events

		private static event EventHandler<EventArgs> ssidChanged;

		/// <summary>
		/// The explicit accessors forward to the private event, so outside code can only subscribe
		/// or unsubscribe, and raising the event stays inside this class.
		/// </summary>
		public static event EventHandler<EventArgs> SSIDChanged
		{
			add
			{
				WifiHelper.ssidChanged += value;
			}
			remove
			{
				WifiHelper.ssidChanged -= value;
			}
		}

		#endregion

		/// <summary>
		/// A getter-only static property, which can be assigned only by an initializer or the
		/// static constructor.
		/// </summary>
		internal static WifiDevice DefaultWifiDevice { get; }
	}
}
