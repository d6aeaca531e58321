using System;
using System.Collections.Generic;
using System.Text;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The scan tool helper's connection notices, its background Bluetooth handling, and the Wi-Fi networks on
	/// which an adapter has connected.
	/// </summary>
	internal partial class ScanToolHelper
	{
		#region Private fields

		/// <summary>
		/// The adapter that connected on each Wi-Fi network (by SSID); joining one of them again connects by itself.
		/// </summary>
		private readonly Dictionary<string, IElmDevice> ssidToConnectionElmDevices = new Dictionary<string, IElmDevice>();

		/// <summary>
		/// The messages of the current connection attempt, one per line.
		/// </summary>
		private readonly StringBuilder connectionMessages = new StringBuilder();

		#endregion

		#region Private methods

		/// <summary>
		/// Adds a message to those of the current connection attempt (unless it repeats the last one, as a message
		/// both logged and told to the user does) and returns them all.
		/// </summary>
		private string AddConnectionMessage(string message)
		{
			lock (this.connectionMessages)
			{
				string messages = this.connectionMessages.ToString();
				if (!messages.EndsWith(message + Environment.NewLine, StringComparison.Ordinal))
					this.connectionMessages.AppendLine(message);
				return this.connectionMessages.ToString().TrimEnd();
			}
		}

		/// <summary>
		/// Forgets the messages of the last connection attempt, as a new one starts.
		/// </summary>
		private void ClearConnectionMessages()
		{
			lock (this.connectionMessages)
			{
				this.connectionMessages.Clear();
			}
		}

		/// <summary>
		/// Whether the exception says that the vehicle gave no answer ("NO DATA").
		/// </summary>
		private static bool IsNoDataException(Exception ex)
		{
			AggregateException aggregate = ex as AggregateException;
			return ex is NoDataException || (aggregate != null && aggregate.InnerExceptions.Count == 1 && aggregate.InnerException is NoDataException);
		}

		/// <summary>
		/// Writes the connection's new state ("ECU Connected", "Scanning", "Disconnected") to the app's log; once an
		/// adapter is connected on a Wi-Fi network, that network is remembered with the adapter.
		/// </summary>
		private void StandardConnectionNotification(string state)
		{
			Global.LogHandler.Log(LogLevels.INFORMATION, "Scan tool: {0}", state);

			IElmDevice device = ScanTool.Instance.GetElmDevice();
			string ssid = CrossPlatformEventManager.SsidController.GetCurrentSsid();
			if (device != null && ScanTool.Instance.ElmVariant == ElmVariant.Elm327Wifi && ssid.Length > 0)
			{
				lock (this.ssidToConnectionElmDevices)
				{
					this.ssidToConnectionElmDevices[ssid] = device;
				}
			}
		}

		/// <summary>
		/// Looks for the Bluetooth LE adapter in the background, to connect to it when it is found.
		/// </summary>
		private void doBackgroundBluetoothHandling()
		{
			if (this.bleScanHelper == null)
				this.bleScanHelper = new BluetoothLeScanHelper();
			this.bleScanHelper.Start(this.connectToBluetoothLeAdapterIfFound);
		}

		/// <summary>
		/// Stops looking for the Bluetooth LE adapter.
		/// </summary>
		private void disableBackgroundBluetoothHandling()
		{
			if (this.bleScanHelper != null)
				this.bleScanHelper.Stop();
		}

		#endregion
	}
}
