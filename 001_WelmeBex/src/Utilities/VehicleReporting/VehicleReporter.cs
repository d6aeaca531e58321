using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.WebServices;
using WelmeBex.WebServices.VehicleReportingv2;
using AppVehicle = WelmeBex.Utilities.VehicleManagement.Vehicle;
using LocalReports = WelmeBex.Resources.VehicleReport;
using Report = WelmeBex.WebServices.VehicleReportingv2.VehicleReport;
using AppVehicleManagement = WelmeBex.Mobile.Applications.Components.VehicleManagement;

namespace WelmeBex.Utilities.VehicleReporting
{
	/// <summary>
	/// Reports the connected vehicle to the vehicle reporting service: its VIN and what the VIN records of its build,
	/// its protocol and OBD standard, and the support bitmaps of services 01, 06, 08 and 09 of each ECU that answers,
	/// with the report's information (application, platform, adapter). Each report is kept on the device
	/// (<see cref="LocalReports"/>) under its fingerprint, a hash of the VIN, the calibration IDs and the bitmaps,
	/// and is sent (its XML put to the address of the preference VehicleReporting.ServiceAddress followed by
	/// "VehicleReport") until the service takes it. Failures are written to the app's log.
	/// </summary>
	internal sealed class VehicleReporter
	{
		#region Private constants

		private const string ServiceAddressKey = "VehicleReporting.ServiceAddress";
		private const string ServiceName = "vehicle reporting service";
		private const string ReportMethod = nameof(WelmeBex.WebServices.VehicleReportingv2.VehicleReport);
		private const int ReportVersion = 2;

		#endregion

		#region Private fields

		private static readonly string[] services = { "01", "06", "08", "09" };

		private readonly object sync = new object();
		private readonly AI.AIInterface bluetoothInterface;
		private readonly AppVehicleManagement.ConnectedVehicleData vehicleData;
		private readonly AppVehicleManagement vehicleManagement;

		#endregion

		#region Initialization

		/// <summary>
		/// The reporter of the vehicle that the connection reaches (its data read through the scan tool). The
		/// parameters (pids) are not needed: the report reads the support bitmaps themselves.
		/// </summary>
		internal VehicleReporter(AI.AIInterface bluetoothInterface, AppVehicleManagement.ConnectedVehicleData vehicleData, PIDs pids, AppVehicleManagement vehicleManagement)
		{
			this.bluetoothInterface = bluetoothInterface;
			this.vehicleData = vehicleData;
			this.vehicleManagement = vehicleManagement;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Reports the connected vehicle, unless a report with the same fingerprint is kept already, then sends
		/// each report kept that the service has not taken yet.
		/// </summary>
		internal void SynchronizeVehicleData()
		{
			this.report(this.vehicleManagement.ActiveVehicle, false);
		}

		/// <summary>
		/// Reports the changed vehicle again when it is the one connected, even when its report was taken before,
		/// then sends each report kept that the service has not taken yet.
		/// </summary>
		internal void NotifyChangedVehicle(AppVehicle vehicle)
		{
			this.report(vehicle, true);
		}

		#endregion

		#region Private methods

		private void report(AppVehicle vehicle, bool changed)
		{
			lock (this.sync)
			{
				try
				{
					if (this.bluetoothInterface.ConnectionState.IsConnected() && vehicle.VIN == ScanTool.Instance.ConnectionDetails.Vin)
					{
						Report report = this.read(vehicle);
						if (changed || !LocalReports.Contains(report.Vehicle.Fingerprint))
							LocalReports.Save(report);
					}
				}
				catch (ScanToolException ex)
				{
					Global.LogHandler.Log(LogLevels.WARNING, "The vehicle report could not be read: {0}", ex.Message);
				}
				this.send();
			}
		}

		/// <summary>
		/// The report of the connected vehicle, to be sent.
		/// </summary>
		private Report read(AppVehicle vehicle)
		{
			ScanTool scanTool = ScanTool.Instance;
			string[] keys = { SupportedItemKeys.Mode01, SupportedItemKeys.Mode06, SupportedItemKeys.Mode08, SupportedItemKeys.Mode09 };
			StringBuilder identity = new StringBuilder(vehicle.VIN).Append('|').Append(string.Join(",", this.vehicleData.CalibrationIDs));
			List<SupportedItemBitmap> bitmaps = new List<SupportedItemBitmap>();
			for (int i = 0; i < services.Length; i++)
			{
				Dictionary<EcuId, SortedDictionary<int, byte[]>> supported;
				try
				{
					supported = scanTool.ReadSupportBitmaps(services[i]);
				}
				catch (NoDataException)
				{
					continue;
				}
				foreach (KeyValuePair<EcuId, SortedDictionary<int, byte[]>> ecu in supported.OrderBy(entry => entry.Key))
				{
					// Replies without headers come from the only ECU that answered.
					EcuId ecuId = ecu.Key.IsUnknown ? scanTool.SelectedEcu ?? ecu.Key : ecu.Key;
					foreach (KeyValuePair<int, byte[]> bitmap in ecu.Value)
					{
						uint items = BinaryPrimitives.ReadUInt32BigEndian(bitmap.Value);
						bitmaps.Add(new SupportedItemBitmap { Key = keys[i], Ecu = ecuId.ToString(), SupportedItemsRequest = bitmap.Key, SupportedItems = items });
						identity.AppendFormat(CultureInfo.InvariantCulture, "|{0}:{1}:{2:X2}:{3:X8}", services[i], ecuId, bitmap.Key, items);
					}
				}
			}

			string fingerprint = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(identity.ToString())));
			foreach (SupportedItemBitmap bitmap in bitmaps)
				bitmap.Fingerprint = fingerprint;
			IElmDevice device = scanTool.GetElmDevice();
			UIDevice platform = UIDevice.CurrentDevice;
			return new Report
			{
				ReportInformation = new ReportInformation
				{
					Fingerprint = fingerprint,
					Version = ReportVersion,
					ApplicationVersion = SApplication.GetApplicationVersionString(),
					ReportingApplication = typeof(VehicleReporter).Assembly.GetName().Name,
					ReportingPlatform = platform.SystemName + " " + platform.SystemVersion + " (" + platform.Model + ")",
					ReportingAdapter = device != null ? device.Identification : null
				},
				Vehicle = new Vehicle
				{
					SynchronizationState = SynchronizationState.SynchronizationRequired,
					Fingerprint = fingerprint,
					Vin = vehicle.VIN,
					Year = vehicle.Year,
					Make = vehicle.Make,
					Model = vehicle.BaseModel,
					Option = vehicle.Engine,
					OBDProtocol = (int)scanTool.ConnectedProtocol,
					OBDStandard = readObdStandard(scanTool)
				},
				SupportedItems = bitmaps
			};
		}

		/// <summary>
		/// The OBD standard the vehicle conforms to (service 01 PID 1C); 0 when it does not say.
		/// </summary>
		private static int readObdStandard(ScanTool scanTool)
		{
			try
			{
				return scanTool.ReadPid(PID.Find(0x1C))[0];
			}
			catch (NoDataException)
			{
				return 0;
			}
		}

		/// <summary>
		/// Sends the reports kept that the service has not taken yet, until one fails.
		/// </summary>
		private void send()
		{
			string address = PreferenceStore.Shared.GetValueOrDefault<string>(ServiceAddressKey, null).ToWebServiceUrlFormat();
			foreach (Report report in LocalReports.PendingReports())
			{
				string failure;
				if (!WebServiceHelper.PutAsXml(address + ReportMethod, report, ServiceName, out failure))
				{
					Global.LogHandler.Log(LogLevels.WARNING, "The vehicle report of {0} was not sent, and is kept to be sent after the next connection: {1}", report.Vehicle.Vin, failure);
					return;
				}
				LocalReports.SetSynchronizationState(report, SynchronizationState.Synchronized);
				Global.LogHandler.Log(LogLevels.INFORMATION, "The vehicle report of {0} was sent.", report.Vehicle.Vin);
			}
		}

		#endregion
	}
}
