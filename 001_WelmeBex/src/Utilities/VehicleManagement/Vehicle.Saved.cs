using WelmeBex.OBD2;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// What the app keeps of a vehicle among the saved vehicles, and what it found of the vehicle's support.
	/// </summary>
	public partial class Vehicle
	{
		#region Public properties

		/// <summary>
		/// The vehicle's number among the saved vehicles; 0 until it is saved.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Whether the vehicle has enhanced (manufacturer) data.
		/// </summary>
		public bool EnhancedSupport { get; private set; }

		/// <summary>
		/// Whether the parameters the vehicle supports have been found.
		/// </summary>
		public bool SupportTestingComplete { get; set; }

		/// <summary>
		/// Whether the vehicle's supported parameters are being found.
		/// </summary>
		public bool IsScanning { get; set; }

		/// <summary>
		/// The parameter definitions the vehicle is read with.
		/// </summary>
		public InterfaceProtocolType InterfaceProtocol { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Records whether the vehicle has enhanced (manufacturer) data.
		/// </summary>
		public void SetEnhancedSupport(bool enhancedSupport)
		{
			this.EnhancedSupport = enhancedSupport;
		}

		/// <summary>
		/// Readies the vehicle to have its support found again: the standard parameter definitions, nothing found
		/// yet.
		/// </summary>
		public void CreateNewForInitialization()
		{
			this.InterfaceProtocol = InterfaceProtocolType.LegacyPidDatabase;
			this.SupportTestingComplete = false;
			this.IsScanning = true;
		}

		#endregion
	}
}
