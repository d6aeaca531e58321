namespace WelmeBex.Utilities.Sensors
{
	/// <summary>
	/// A reading of a device sensor that can be logged or graphed.
	/// </summary>
	public class SensorLoggableItem
	{
		/// <summary>
		/// Creates the item of a sensor.
		/// </summary>
		public SensorLoggableItem(SensorMeasuringDevice measuringDevice)
		{
			this.MeasuringDevice = measuringDevice;
		}

		/// <summary>
		/// The sensor read.
		/// </summary>
		public SensorMeasuringDevice MeasuringDevice { get; }
	}
}
