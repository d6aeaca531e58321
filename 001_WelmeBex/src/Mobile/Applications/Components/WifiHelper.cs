using System;
using System.Net.Sockets;
using SystemConfiguration;
using CoreFoundation;
using UIKit;
using CFNetwork;
using System.Runtime.Serialization.Json;
using WelmeBex.Shared.Application;
using CoreGraphics;
using WelmeBex.OBD2;
using CoreTelephony;
using CoreLocation;
using CoreBluetooth;
using Foundation;
using MapKit;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Graphing;
using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.TripManagement;
using WelmeBex.Mobile.iOS.Utilities;
using WelmeBex.Utilities.Custom;
using WelmeBex.Mobile.Applications.ObdInterfaces;
using WelmeBex.Mobile.Applications.Components.BasicType;
using WelmeBex.Mobile.Applications.Components.Wifi;
using WelmeBex.Mobile.Applications.ClassExtensions;
using WelmeBex.Utilities.Utilities;
using WelmeBex.Mobile.Applications.Components.BTProgress;
using WelmeBex.Resources.General;
using WelmeBex.Mobile.Applications.Components.BLE;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Holds the SSID-changed event for the Wi-Fi adapter and the default Wi-Fi device.
	/// </summary>
	internal static class WifiHelper
	{
		#region Properties

		private static bool isRegistered = false;

		#endregion

		#region Events

		private static event EventHandler<EventArgs> ssidChanged;

		/// <summary>
		/// Public wrapper around the private event, so subscribers can add and remove handlers but
		/// only this class can raise it.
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
		/// Has no setter, so it can only be assigned inside this class.
		/// </summary>
		internal static WifiDevice DefaultWifiDevice { get; }
	}
}
