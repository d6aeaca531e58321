// Stand-in of iOS's CoreMotion.CMMotionManager (device): the host has no motion sensors, so no device motion is available.
using Foundation;

namespace CoreMotion
{
	/// <summary>
	/// The device's motion sensors. The host has none: device motion is not available and there is no reading.
	/// </summary>
	public class CMMotionManager : NSObject
	{
		public bool DeviceMotionAvailable
		{
			get { return false; }
		}

		public CMDeviceMotion DeviceMotion
		{
			get { return null; }
		}

		public void StartDeviceMotionUpdates()
		{
		}

		public void StopDeviceMotionUpdates()
		{
		}
	}

	/// <summary>
	/// A reading of the device's motion.
	/// </summary>
	public class CMDeviceMotion : NSObject
	{
		public CMAttitude Attitude { get; set; }
	}

	/// <summary>
	/// The device's attitude, in radians.
	/// </summary>
	public class CMAttitude : NSObject
	{
		public double Pitch { get; set; }

		public double Roll { get; set; }
	}
}
