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
		/// The accelerometer's reading of gravity (through the device's motion).
		/// </summary>
		AccelerometerWithGravity,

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
