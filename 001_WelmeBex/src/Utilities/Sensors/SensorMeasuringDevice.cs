namespace WelmeBex.Utilities.Sensors
{
	/// <summary>
	/// A sensor of the device that a screen can read.
	/// </summary>
	public enum SensorMeasuringDevice
	{
		/// <summary>
		/// The accelerometer.
		/// </summary>
		Accelerometer,

		/// <summary>
		/// The gyroscope.
		/// </summary>
		Gyroscope,

		/// <summary>
		/// The device's attitude.
		/// </summary>
		Attitude
	}
}
