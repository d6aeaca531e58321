using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Tells that the unit system values are shown in has changed.
	/// </summary>
	public sealed class UnitSystemChangedEventArgs : EventArgs
	{
		internal UnitSystemChangedEventArgs(UnitSystem unitSystem)
		{
			this.UnitSystem = unitSystem;
		}

		/// <summary>
		/// The new unit system.
		/// </summary>
		public UnitSystem UnitSystem { get; }
	}
}
