using System.Collections.Generic;
using System.Linq;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.OBD2;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The definitions of the enhanced diagnostics' parameters that the active vehicle's modules give.
	/// </summary>
	internal sealed class DiagnosticHelper
	{
		/// <summary>
		/// The definitions built last.
		/// </summary>
		internal IList<PID> ContentDefinitionsForDiagnosticFiles { get; private set; } = new List<PID>();

		/// <summary>
		/// Builds the definitions of the parameters of the active vehicle's enhanced modules.
		/// </summary>
		internal IList<PID> BuildDiagnosticFileContentDefinitionList()
		{
			VehicleWithEnhancedSupportFlag vehicle = new VehicleWithEnhancedSupportFlag(VehicleManagement.Instance.ActiveVehicle);
			this.ContentDefinitionsForDiagnosticFiles = vehicle.EnhancedPIDModules.SelectMany(module => module.AllPIDs).ToList();
			return this.ContentDefinitionsForDiagnosticFiles;
		}
	}
}
