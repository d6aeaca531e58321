using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UIKit;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Resources;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.OBD2.Connection
{
	/// <summary>
	/// The scan tool operations the home and diagnostics screens start: connect to the saved adapter,
	/// disconnect, pick the answering ECU, read the monitor status; and the connection status they show.
	/// </summary>
	public sealed class ScanToolOperations
	{
		#region Private fields

		private static readonly ScanToolOperations instance = new ScanToolOperations();

		#endregion

		#region Initialization

		private ScanToolOperations()
		{
		}

		#endregion

		#region Public members

		/// <summary>
		/// The app's scan tool operations.
		/// </summary>
		public static ScanToolOperations Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Raised each time the scan tool connection's status changes (mostly on a background thread); while
		/// connected or connecting, which <see cref="ConnectToSavedScanTool"/> leaves as it is, a new subscriber is
		/// first told the status as it stands.
		/// </summary>
		public event EventHandler<ConnectionStatusDetailsEventArgs> ConnectionStatusDetailsChanged
		{
			add
			{
				ScanTool.Instance.ConnectionDetailsChanged += value;
				ConnectionStatusDetails details = ScanTool.Instance.ConnectionDetails;
				if (details.ConnectionStatus != ConnectionStatus.Disconnected)
					value(ScanTool.Instance, new ConnectionStatusDetailsEventArgs(details));
			}
			remove
			{
				ScanTool.Instance.ConnectionDetailsChanged -= value;
			}
		}

		/// <summary>
		/// The scan tool connection's status, protocol, VIN and last failure reason.
		/// </summary>
		public ConnectionStatusDetails ConnectionStatusDetails
		{
			get
			{
				return ScanTool.Instance.ConnectionDetails;
			}
		}

		/// <summary>
		/// The status of the scan tool connection; setting <see cref="ConnectionStatus.Disconnected"/> ends the
		/// connection (or the attempt in progress), so the screens show it disconnected.
		/// </summary>
		public ConnectionStatus ConnectionState
		{
			get
			{
				return this.ConnectionStatusDetails.ConnectionStatus;
			}
			set
			{
				if (value == ConnectionStatus.Disconnected)
					this.Disconnect();
			}
		}

		/// <summary>
		/// Starts connecting (in the background) to the adapter of the saved communication settings, with the
		/// saved protocol (AUTO: the adapter searches), unless the scan tool is connected or connecting
		/// already. The outcome comes through <see cref="ConnectionStatusDetailsChanged"/>.
		/// </summary>
		public void ConnectToSavedScanTool()
		{
			ScanTool scanTool = ScanTool.Instance;
			if (scanTool.ConnectionDetails.ConnectionStatus != ConnectionStatus.Disconnected)
				return;
			CommunicationProtocol protocol = scanTool.CommunicationSettings.Protocol;
			scanTool.BeginConnect(!protocol.IsSpecific(), (connected, error) =>
			{
				// A failed attempt (not one the user stopped) tells the user why, as the connect dialogs do, and posts a
				// notification of it.
				ConnectionFailureReason reason = ConnectionFailureReasonExtensions.FromException(error);
				if (!connected && reason != ConnectionFailureReason.Canceled)
				{
					NotificationHelper.DisplayConnectionFailureNotification(CommonUITasks.ConnectionFailureMessage(reason));
					UIApplication.SharedApplication.BeginInvokeOnMainThread(() =>
						new UIAlertView(Localizations.Current.ScanToolDialogTitleBluetoothError, CommonUITasks.ConnectionFailureMessage(reason), null, Localizer.S("OK")).Show());
				}
			}, null);
		}

		/// <summary>
		/// Ends the scan tool connection (or the attempt in progress).
		/// </summary>
		public void Disconnect()
		{
			ScanTool.Instance.Disconnect();
		}

		/// <summary>
		/// Makes the ECU at <paramref name="index"/> among those that answered (see
		/// <see cref="SelectedECUEventArgs.Index"/>) the one whose replies are used; -1 goes back to the automatic
		/// choice. Applies while connected on <paramref name="protocol"/>.
		/// </summary>
		public void SelectECU(int index, CommunicationProtocol protocol)
		{
			ScanTool.Instance.SelectEcu(index, protocol);
		}

		/// <summary>
		/// After a new vehicle is selected: the live-data polling asks, from its next frame, for the parameters
		/// the sending settings now name, with their statistics begun anew.
		/// </summary>
		public void HandleNewVehicleSelection()
		{
			DorsaRioSharedDataObject.Instance.TakeUpSentPids();
		}

		/// <summary>
		/// After <paramref name="operation"/>, asks for the vehicle to be picked among the saved configurations.
		/// </summary>
		public void SelectVehicleFromExistingConfigurations(string operation)
		{
			VehicleManager.Instance.RequestVehicleSelection();
		}

		/// <summary>
		/// Tells the user how <paramref name="operation"/> went (its <paramref name="description"/>) and which
		/// vehicle it was for (<paramref name="vehicleIdentification"/>, when known); <paramref name="dismissed"/>
		/// (may be null) runs when the message is closed.
		/// </summary>
		public void DoPostOperationPopup(string operation, string description, Action dismissed, string vehicleIdentification)
		{
			string message = Localizer.S(description);
			if (!string.IsNullOrEmpty(vehicleIdentification))
				message += "\n" + Localizer.S("VIN: {0}", vehicleIdentification);
			UIAlertView alert = new UIAlertView(Localizer.S(operation), message, null, Localizer.S("OK"));
			if (dismissed != null)
				alert.Dismissed += (sender, e) => dismissed();
			alert.Show();
		}

		/// <summary>
		/// Reads the monitor status (service 01 PID 01); null when the scan tool is not connected or the
		/// vehicle does not give it.
		/// </summary>
		public MonitorStatusInfo getMonitorStatus()
		{
			try
			{
				return ScanTool.Instance.ReadMonitorStatus();
			}
			catch (ScanToolException ex)
			{
				Trace.WriteLine("Reading the monitor status failed: " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Reads the oxygen sensor test results, one module per sensor, in the unit system of the preferences: on CAN
		/// from the oxygen sensor monitors of service 06 (SAE J1979 offers no service 05 there), else from service 05;
		/// a test that gave no value (not completed) is left out.
		/// Throws a <see cref="ScanToolException"/> when the scan tool is not connected or the read fails.
		/// </summary>
		public Service05Results GetOxygenSensors()
		{
			ScanTool scanTool = ScanTool.Instance;
			bool can = scanTool.ConnectedProtocol.IsCan();
			IEnumerable<TestResult> results = can ? scanTool.ReadOnBoardTests(mid => mid <= 0x10).SelectMany(module => module) : scanTool.ReadOxygenSensorTests();
			results = results.Where(result => result.ResultMinMaxTestValue != TestResult.NoResult);
			return new Service05Results(can, results.GroupBy(result => result.Component).Select(sensor => new TestModuleResult(sensor.Key, sensor)).ToList(),
				Preferences.Current.UnitSystem == UnitSystem.Metric ? UIConstants.MetricUnits : UIConstants.USUnits);
		}

		/// <summary>
		/// Reads the on-board test results of service 06, one module per answering ECU. Throws a
		/// <see cref="ScanToolException"/> when the scan tool is not connected or the read fails.
		/// </summary>
		public Service06Results GetTestResults()
		{
			return new Service06Results(ScanTool.Instance.ReadOnBoardTests(mid => true));
		}

		/// <summary>
		/// Whether the connection reaches the modules through a J8150 gateway (see
		/// <see cref="OBDIIECUConnection.SupportsClearingHistoricalJ8150Codes"/>).
		/// </summary>
		public bool IsInitDeviceJ8150()
		{
			return ScanToolConnectionManager.GetOBD2Connection().SupportsClearingHistoricalJ8150Codes();
		}

		/// <summary>
		/// The name of the adapter the scan tool is connected to (its description); empty without one.
		/// </summary>
		public string FriendlyName
		{
			get
			{
				IElmDevice device = ScanTool.Instance.GetElmDevice();
				return device == null ? string.Empty : device.Description;
			}
		}

		#endregion
	}
}
