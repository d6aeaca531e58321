using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A screen that shows live parameter values.
	/// </summary>
	public interface IReadPIDs
	{
		/// <summary>
		/// Raised when the set of parameters the screen shows has changed.
		/// </summary>
		event EventHandler RequiredPIDsChanged;
	}
}
