using System.Collections.Generic;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The ECU of the vehicle the app asks for its data.
	/// </summary>
	internal partial class VehicleManagement
	{
		/// <summary>
		/// Chooses the ECU ("PCM") of the connected vehicle whose replies are used, by its position among the ECUs
		/// that answered (out of range: the automatic choice); records the chosen ECU for the vehicle as the module
		/// its data is asked of, and ends a pending choice (<see cref="ScanTool.ShouldPickECU"/>).
		/// </summary>
		internal int SelectedPcmIndex
		{
			set
			{
				ScanToolOperations.Instance.SelectECU(value, ScanTool.Instance.ConnectedProtocol);
				ScanTool.Instance.ShouldPickECU = false;
				List<EcuId> ecus = ScanTool.Instance.AnsweringEcus;
				if (value >= 0 && value < ecus.Count)
					this.ActiveVehicle.SupportedOemsChangedUpdate(Constants.PREFERENCE_VEHICLE_CAN_ADDRESS, ecus[value]);
			}
		}
	}
}
