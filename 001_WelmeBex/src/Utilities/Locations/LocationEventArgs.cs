using System;

namespace WelmeBex.Utilities.Locations
{
	/// <summary>
	/// The device's position has moved.
	/// </summary>
	public class LocationEventArgs : EventArgs
	{
		/// <summary>
		/// The new position.
		/// </summary>
		public LocationEventArgs(Location location)
		{
			this.Location = location;
		}

		/// <summary>
		/// The new position.
		/// </summary>
		public Location Location { get; private set; }
	}
}
