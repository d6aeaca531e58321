using WelmeBex.DataLink;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The vehicle the scan tool reads, and the parameter definitions it reads it with.
	/// </summary>
	public sealed partial class ScanTool
	{
		#region Public properties

		/// <summary>
		/// The vehicle of the scan tool's connection (see <see cref="VehicleManager.DefaultVehicle"/>).
		/// </summary>
		public WelmeBex.Utilities.VehicleManagement.Vehicle Vehicle
		{
			get { return VehicleManager.DefaultVehicle; }
			set { VehicleManager.DefaultVehicle = value; }
		}

		/// <summary>
		/// The parameter definitions the scan tool reads the vehicle with.
		/// </summary>
		public InterfaceProtocolType InterfaceProtocol { get; private set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Reads the vehicle with the parameter definitions that e names from now on.
		/// </summary>
		public void ChangeProtocol(ChangeProtocolEventArgs e)
		{
			this.InterfaceProtocol = e.Protocol;
		}

		#endregion
	}
}
