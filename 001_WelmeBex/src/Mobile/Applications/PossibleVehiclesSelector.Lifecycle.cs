using System;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The possible vehicles the selector offers, and what runs as it closes.
	/// </summary>
	public partial class PossibleVehiclesSelector
	{
		#region Private fields

		private readonly Action closed;

		#endregion

		#region Initialization

		/// <summary>
		/// The selector of the possible vehicles; closed runs when it leaves the screen.
		/// </summary>
		public PossibleVehiclesSelector(PossibleVehicles vehicle, Action closed)
		{
			this.Vehicle = vehicle;
			this.closed = closed;
			CreateRoot();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The possible vehicles.
		/// </summary>
		public PossibleVehicles Vehicle { get; }

		#endregion

		#region Public methods

		public override void ViewDidDisappear(bool animated)
		{
			base.ViewDidDisappear(animated);

			if (closed != null)
				closed();
		}

		#endregion
	}
}
