using System;

namespace WelmeBex.Utilities.Sensors
{
	/// <summary>
	/// A screen that shows readings of the device's own sensors.
	/// </summary>
	public interface IReadSensors
	{
		/// <summary>
		/// Raised when the set of sensors the screen shows has changed.
		/// </summary>
		event EventHandler RequiredSensorsChanged;

		/// <summary>
		/// The sensors the screen shows; a screen that shows none needs none.
		/// </summary>
		SensorMeasuringDevice[] RequiredSensors => new SensorMeasuringDevice[0];
	}
}
