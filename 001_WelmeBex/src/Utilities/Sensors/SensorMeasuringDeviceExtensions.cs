using System;

namespace WelmeBex.Utilities.Sensors
{
	/// <summary>
	/// Checks of the sensors.
	/// </summary>
	public static class SensorMeasuringDeviceExtensions
	{
		extension(SensorMeasuringDevice device)
		{
			/// <summary>
			/// Whether the value names one of the device's sensors.
			/// </summary>
			public bool IsValid
			{
				get { return Enum.IsDefined(device); }
			}
		}
	}
}
