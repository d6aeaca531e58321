using System;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The events of the vehicle management that screens follow without holding an instance.
	/// </summary>
	internal partial class VehicleManagement
	{
		/// <summary>
		/// Raised when the enhanced diagnostics of a new vehicle have been loaded: the screens that show
		/// parameters build their lists again.
		/// </summary>
		internal static event EventHandler NewEnhancedDiagnosticLoaded;
	}
}
