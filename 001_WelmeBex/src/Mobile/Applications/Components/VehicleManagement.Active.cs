using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The vehicle the app works with.
	/// </summary>
	internal partial class VehicleManagement
	{
		#region Private fields

		private static readonly VehicleManagement instance = new VehicleManagement();

		#endregion

		#region Internal properties

		/// <summary>
		/// The app's vehicles.
		/// </summary>
		internal static VehicleManagement Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// The vehicle the app works with: the one set (<see cref="VehicleManagementBase.Vehicle"/>), else the
		/// vehicle the scan tool is connected to.
		/// </summary>
		internal Vehicle ActiveVehicle
		{
			get
			{
				return this.Vehicle ?? VehicleManager.DefaultVehicle;
			}
		}

		#endregion

		#region Internal events

		/// <summary>
		/// Raised (on a background thread) when a connection comes up with another vehicle than the one before.
		/// </summary>
		internal event System.EventHandler<VehicleEventArgs> ActiveVehicleChanged
		{
			add { VehicleManager.Instance.ActiveVehicleChanged += value; }
			remove { VehicleManager.Instance.ActiveVehicleChanged -= value; }
		}

		/// <summary>
		/// Raised when a vehicle is added to the app's vehicles.
		/// </summary>
		internal event System.EventHandler<VehicleEventArgs> VehicleAdded;

		/// <summary>
		/// Raised when a vehicle is deleted from the app's vehicles.
		/// </summary>
		internal event System.EventHandler<VehicleEventArgs> VehicleDeleted;

		#endregion
	}
}
