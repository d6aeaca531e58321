using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelmeBex.Mobile.Shared;
using WelmeBex.Resources;
using WelmeBex.Utilities;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// What a detection of supported parameters tells as it goes.
	/// </summary>
	public sealed class SupportedPidsProgress
	{
		#region Initialization

		/// <summary>
		/// Progress with the message to show.
		/// </summary>
		public SupportedPidsProgress(string message)
		{
			this.Message = message;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The message to show.
		/// </summary>
		public string Message { get; }

		#endregion
	}

	/// <summary>
	/// Finds (in the background) which parameters the connected vehicle supports, read per ECU, and which saved
	/// vehicles it may be: those with its VIN.
	/// </summary>
	internal sealed class SupportedPidsDetection
	{
		#region Private fields

		private readonly ScanTool client;
		private readonly ActionDialog dialog;
		private volatile bool aborted;

		#endregion

		#region Initialization

		/// <summary>
		/// A detection through the scan tool client, shown in dialog (whose Cancel stops it before it reads).
		/// </summary>
		internal SupportedPidsDetection(ScanTool client, ActionDialog dialog)
		{
			this.client = client;
			this.dialog = dialog;
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised (in the background) as the detection goes.
		/// </summary>
		internal event EventHandler<ProgressEventArgsEx<SupportedPidsProgress>> ReceiveProgress;

		/// <summary>
		/// Raised (in the background) when the detection has ended, found or not.
		/// </summary>
		internal event EventHandler SupportedPidsDetectionCompleted;

		#endregion

		#region Internal properties

		/// <summary>
		/// Whether the supported parameters were read.
		/// </summary>
		internal bool ReceiveSuccess { get; private set; }

		/// <summary>
		/// Why the detection failed; null when it did not.
		/// </summary>
		internal string ErrorMessage { get; private set; }

		/// <summary>
		/// The vehicle detected: the one saved vehicle with the connection's VIN, else the vehicle of the connection.
		/// </summary>
		internal WelmeBex.Utilities.VehicleManagement.Vehicle Vehicle { get; private set; }

		/// <summary>
		/// The standard parameters each answering ECU supports.
		/// </summary>
		internal Dictionary<EcuId, List<PID>> PidsInformation { get; private set; }

		/// <summary>
		/// The saved vehicles that the connected vehicle may be: those with its VIN.
		/// </summary>
		internal PossibleVehicles PossibleVehicles { get; private set; }

		#endregion

		#region Internal methods

		/// <summary>
		/// Stops the detection before its next step.
		/// </summary>
		internal void Abort()
		{
			this.aborted = true;
		}

		/// <summary>
		/// Starts the detection in the background.
		/// </summary>
		internal void DetectSupportedPids()
		{
			Task.Run(() =>
			{
				try
				{
					this.detect();
				}
				catch (Exception ex)
				{
					this.ErrorMessage = ex.Message;
				}
				EventHandler completed = this.SupportedPidsDetectionCompleted;
				if (completed != null)
					completed(this, EventArgs.Empty);
			});
		}

		#endregion

		#region Private methods

		private void detect()
		{
			this.report(Localizer.S("Reading the parameters each ECU supports..."));
			if (this.aborted || this.dialog.Cancel)
			{
				this.ErrorMessage = Localizer.S("The detection was cancelled.");
				return;
			}
			if (this.client.ConnectionDetails.ConnectionStatus != ConnectionStatus.UpAndRunning)
			{
				this.ErrorMessage = Localizer.S("The vehicle is not connected.");
				return;
			}

			this.PidsInformation = this.client.ReadSupportedPidsByEcu();
			this.report(Localizer.S("{0} ECUs answered.", this.PidsInformation.Count));
			WelmeBex.Utilities.VehicleManagement.Vehicle connected = this.client.Vehicle;
			List<WelmeBex.Utilities.VehicleManagement.Vehicle> saved = WelmeBex.Properties.Settings.Default.PrimaryVehicles.Where(v => v.VIN == connected.VIN).ToList();
			this.PossibleVehicles = new PossibleVehicles(connected.VIN, saved.Select(v => new VehicleWithEnhancedSupportFlag(v)));
			this.Vehicle = saved.Count == 1 ? saved[0] : connected;
			this.ReceiveSuccess = !this.aborted;
			if (this.aborted)
				this.ErrorMessage = Localizer.S("The detection was cancelled.");
		}

		private void report(string message)
		{
			EventHandler<ProgressEventArgsEx<SupportedPidsProgress>> progress = this.ReceiveProgress;
			if (progress != null)
				progress(this, new ProgressEventArgsEx<SupportedPidsProgress>(new SupportedPidsProgress(message)));
		}

		#endregion
	}
}
