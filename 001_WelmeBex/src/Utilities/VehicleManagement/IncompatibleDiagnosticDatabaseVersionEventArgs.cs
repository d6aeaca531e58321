using System;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// Tells that the diagnostic database does not fit the app's version.
	/// </summary>
	public sealed class IncompatibleDiagnosticDatabaseVersionEventArgs : EventArgs
	{
	}
}
