using System;
using System.Collections.Generic;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Shared;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// The app's vehicles: the saved vehicles (one list, kept in the app's settings) and the vehicle the app works
	/// with. What the app shows of them is left to the subclass.
	/// </summary>
	internal abstract class VehicleManagementBase
	{
		#region Private fields

		private Vehicle vehicle;

		#endregion

		#region Initialization

		/// <summary>
		/// The vehicles as the app's settings keep them.
		/// </summary>
		protected VehicleManagementBase()
		{
			this.Vehicles = new List<Vehicle>(Properties.Settings.Default.PrimaryVehicles);
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised when a vehicle is added to the saved vehicles or removed from them.
		/// </summary>
		internal event EventHandler VehiclesChanged;

		/// <summary>
		/// Raised when the vehicle the app works with is set.
		/// </summary>
		internal event EventHandler VehicleValueChanged;

		#endregion

		#region Internal properties

		/// <summary>
		/// The saved vehicles, in the order they were added.
		/// </summary>
		internal List<Vehicle> Vehicles { get; }

		/// <summary>
		/// The vehicle the app works with; null until one is set.
		/// </summary>
		internal Vehicle Vehicle
		{
			get
			{
				return this.vehicle;
			}
			set
			{
				this.vehicle = value;
				EventHandler handler = this.VehicleValueChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Protected properties

		/// <summary>
		/// The app's screens, for the messages and choices about vehicles.
		/// </summary>
		protected ViewModel ViewModel
		{
			get { return ViewModel.Instance; }
		}

		/// <summary>
		/// Whether the vehicle's data is being loaded.
		/// </summary>
		protected bool IsLoadingVehicleData { get; set; }

		/// <summary>
		/// When (<see cref="Environment.TickCount"/>) the vehicle's data last began to load.
		/// </summary>
		protected int LastLoadingTime { get; set; }

		/// <summary>
		/// How long (in milliseconds) loading the vehicle's data may take.
		/// </summary>
		protected int MaxLoadingTime { get; set; }

		#endregion

		#region Internal methods

		/// <summary>
		/// Makes vehicle the one the app works with, and saves it among the vehicles when it is not saved yet. With
		/// a vehicle connected, the parameters to ask of it are then found
		/// (<see cref="OnEnhancedDiagnosticSupportedPidScanRequired"/>).
		/// </summary>
		internal void SetVehicleValue(Vehicle value)
		{
			if (!this.Vehicles.Contains(value))
			{
				this.Vehicles.Add(value);
				try
				{
					Properties.Settings.Default.PrimaryVehicles = this.Vehicles.ToArray();
					Properties.Settings.Default.Save();
				}
				catch (Exception ex)
				{
					this.HandleException(ex);
				}
				this.NotifyVehiclesChanged();
			}
			this.Vehicle = value;
			if (ScanTool.Instance.ConnectionDetails.ConnectionStatus == ConnectionStatus.UpAndRunning)
				this.OnEnhancedDiagnosticSupportedPidScanRequired(EventArgs.Empty);
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Tells the listeners of <see cref="VehiclesChanged"/> that the saved vehicles changed.
		/// </summary>
		protected void NotifyVehiclesChanged()
		{
			EventHandler handler = this.VehiclesChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Runs the action on the main thread and waits for it.
		/// </summary>
		protected void InvokeOnMainThread(Action action)
		{
			ThreadHelper.SyncExecute(action);
		}

		/// <summary>
		/// Queues the action for the main thread.
		/// </summary>
		protected void DispatchOnMainThread(Action action)
		{
			ThreadHelper.AsyncExecute(action);
		}

		/// <summary>
		/// Handles an error of keeping the vehicles.
		/// </summary>
		protected abstract void HandleException(Exception ex);

		/// <summary>
		/// Called when whether the vehicle's data is loading may have changed.
		/// </summary>
		protected abstract void OnIsLoadingVehicleDataChanged(EventArgs e);

		/// <summary>
		/// Called when the parameters to ask of the connected vehicle are to be found.
		/// </summary>
		protected abstract void OnEnhancedDiagnosticSupportedPidScanRequired(EventArgs e);

		/// <summary>
		/// Called when the diagnostic database does not fit the app.
		/// </summary>
		protected abstract void OnIncompatibleDiagnosticDatabaseVersionDetected(IncompatibleDiagnosticDatabaseVersionEventArgs e);

		/// <summary>
		/// Called when the vehicle could not be found by itself because its VIN could not be read safely.
		/// </summary>
		protected abstract void OnUnableToReadAndDetermineVinDueToUnsafeConditions(EventArgs e);

		#endregion
	}
}
