namespace WelmeBex.Utilities.Sensors
{
	/// <summary>
	/// A reading of a device sensor that can be logged or graphed.
	/// </summary>
	public class SensorLoggableItem : LoggableItem
	{
		/// <summary>
		/// Creates the item of a sensor (named after it).
		/// </summary>
		public SensorLoggableItem(SensorMeasuringDevice measuringDevice)
			: base(measuringDevice.ToString(), null)
		{
			this.MeasuringDevice = measuringDevice;
		}

		/// <summary>
		/// The sensor's description: its name.
		/// </summary>
		public string Sensor
		{
			get { return this.Name; }
		}

		/// <summary>
		/// Whether the sensor is already linked to the screen that reads it.
		/// </summary>
		public bool AlreadyLinked { get; set; }

		/// <summary>
		/// The sensor read.
		/// </summary>
		public SensorMeasuringDevice MeasuringDevice { get; }
	}
}
