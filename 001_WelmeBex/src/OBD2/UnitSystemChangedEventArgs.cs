using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Tells that the unit system values are shown in has changed.
	/// </summary>
	public sealed class UnitSystemChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Why the unit system is told.
		/// </summary>
		public enum UnitSystemChangeType
		{
			/// <summary>
			/// It is told as the app sets itself up; it did not change.
			/// </summary>
			Initialization,

			/// <summary>
			/// The user chose another unit system.
			/// </summary>
			Changed
		}

		internal UnitSystemChangedEventArgs(UnitSystem unitSystem)
			: this(unitSystem, UnitSystemChangeType.Changed)
		{
		}

		internal UnitSystemChangedEventArgs(UnitSystem unitSystem, UnitSystemChangeType changeType)
		{
			this.UnitSystem = unitSystem;
			this.ChangeType = changeType;
		}

		/// <summary>
		/// Why it is told.
		/// </summary>
		public UnitSystemChangeType ChangeType { get; }

		/// <summary>
		/// The new unit system.
		/// </summary>
		public UnitSystem UnitSystem { get; }
	}
}
