// Stand-in of iOS's CoreMotion (host): the device's motion sensors; their readings are those a test feeds (CMMotionManager.Feed) or the file ~/.welmebex-ios/Motion.txt holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Foundation;

namespace CoreMotion
{
	/// <summary>
	/// Three values along the device's axes (accelerations in g, rotation rates in radians a second).
	/// </summary>
	public struct CMAcceleration
	{
		/// <summary>
		/// Along x.
		/// </summary>
		public double X;

		/// <summary>
		/// Along y.
		/// </summary>
		public double Y;

		/// <summary>
		/// Along z.
		/// </summary>
		public double Z;
	}

	/// <summary>
	/// The device's orientation in radians.
	/// </summary>
	public class CMAttitude : NSObject
	{
		/// <summary>
		/// About the long axis.
		/// </summary>
		public double Roll { get; internal set; }

		/// <summary>
		/// About the short axis.
		/// </summary>
		public double Pitch { get; internal set; }

		/// <summary>
		/// About the vertical axis.
		/// </summary>
		public double Yaw { get; internal set; }
	}

	/// <summary>
	/// A reading of the accelerometer.
	/// </summary>
	public class CMAccelerometerData : NSObject
	{
		/// <summary>
		/// The acceleration, gravity included, in g.
		/// </summary>
		public CMAcceleration Acceleration { get; internal set; }
	}

	/// <summary>
	/// A reading of the gyroscope.
	/// </summary>
	public class CMGyroData : NSObject
	{
		/// <summary>
		/// The rotation rate in radians a second.
		/// </summary>
		public CMAcceleration RotationRate { get; internal set; }
	}

	/// <summary>
	/// A reading of the device's motion: gravity, attitude and rotation rate.
	/// </summary>
	public class CMDeviceMotion : NSObject
	{
		/// <summary>
		/// Gravity along the device's axes, in g.
		/// </summary>
		public CMAcceleration Gravity { get; internal set; }

		/// <summary>
		/// The device's orientation.
		/// </summary>
		public CMAttitude Attitude { get; internal set; }

		/// <summary>
		/// The rotation rate in radians a second.
		/// </summary>
		public CMAcceleration RotationRate { get; internal set; }
	}

	/// <summary>
	/// Takes an accelerometer reading.
	/// </summary>
	public delegate void CMAccelerometerHandler(CMAccelerometerData data, NSError error);

	/// <summary>
	/// Takes a gyroscope reading.
	/// </summary>
	public delegate void CMGyroHandler(CMGyroData data, NSError error);

	/// <summary>
	/// Takes a device-motion reading.
	/// </summary>
	public delegate void CMDeviceMotionHandler(CMDeviceMotion data, NSError error);

	/// <summary>
	/// The motion sensors. While updates of a kind run, each reading fed is handed once to its handler on its
	/// queue, in order. A reading is a line of nine numbers: gravity x y z (g; a still device's accelerometer reads
	/// it), roll pitch yaw (radians) and rotation rate x y z (radians a second).
	/// </summary>
	public class CMMotionManager : NSObject
	{
		static readonly List<double[]> readings = new List<double[]>();
		static string fileLoaded;

		readonly object sync = new object();
		int delivered;
		Thread thread;
		Tuple<NSOperationQueue, CMAccelerometerHandler> accelerometer;
		Tuple<NSOperationQueue, CMGyroHandler> gyro;
		Tuple<NSOperationQueue, CMDeviceMotionHandler> deviceMotion;
		bool deviceMotionPulled;

		/// <summary>
		/// Creates the manager; the readings of the file ~/.welmebex-ios/Motion.txt (a line each) are fed once.
		/// </summary>
		public CMMotionManager()
		{
			string file = Path.Combine(HomeFolder.Root, "Motion.txt");
			lock (readings)
			{
				if (File.Exists(file) && fileLoaded != file)
				{
					fileLoaded = file;
					foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
					{
						Feed(line);
					}
				}
			}
		}

		/// <summary>
		/// Feeds a reading to the sensors: "gx gy gz roll pitch yaw rx ry rz" (spaces or commas between).
		/// </summary>
		public static void Feed(string reading)
		{
			double[] values = reading.Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			if (values.Length != 9)
			{
				throw new FormatException("A motion reading has nine numbers: " + reading);
			}
			lock (readings)
			{
				readings.Add(values);
			}
		}

		/// <summary>
		/// Whether the movement display is shown (nothing is, on the host).
		/// </summary>
		public bool ShowsDeviceMovementDisplay { get; set; }

		/// <summary>
		/// Whether accelerometer updates run.
		/// </summary>
		public bool AccelerometerActive
		{
			get { return accelerometer != null; }
		}

		/// <summary>
		/// Whether gyroscope updates run.
		/// </summary>
		public bool GyroActive
		{
			get { return gyro != null; }
		}

		/// <summary>
		/// Whether device-motion updates run.
		/// </summary>
		public bool DeviceMotionActive
		{
			get { return deviceMotion != null; }
		}

		/// <summary>
		/// Starts accelerometer updates.
		/// </summary>
		public void StartAccelerometerUpdates(NSOperationQueue queue, CMAccelerometerHandler handler)
		{
			accelerometer = Tuple.Create(queue, handler);
			run();
		}

		/// <summary>
		/// Starts gyroscope updates.
		/// </summary>
		public void StartGyroUpdates(NSOperationQueue queue, CMGyroHandler handler)
		{
			gyro = Tuple.Create(queue, handler);
			run();
		}

		/// <summary>
		/// Starts device-motion updates.
		/// </summary>
		public void StartDeviceMotionUpdates(NSOperationQueue queue, CMDeviceMotionHandler handler)
		{
			deviceMotion = Tuple.Create(queue, handler);
			run();
		}

		/// <summary>
		/// Whether the device has motion sensors: while readings are fed.
		/// </summary>
		public bool DeviceMotionAvailable
		{
			get
			{
				lock (readings)
				{
					return readings.Count > 0;
				}
			}
		}

		/// <summary>
		/// Starts device-motion updates that the app reads itself (DeviceMotion).
		/// </summary>
		public void StartDeviceMotionUpdates()
		{
			deviceMotionPulled = true;
		}

		/// <summary>
		/// The newest device-motion reading while updates run that the app reads itself; null otherwise.
		/// </summary>
		public CMDeviceMotion DeviceMotion
		{
			get
			{
				lock (readings)
				{
					return deviceMotionPulled && readings.Count > 0 ? motionOf(readings[readings.Count - 1]) : null;
				}
			}
		}

		/// <summary>
		/// Stops accelerometer updates.
		/// </summary>
		public void StopAccelerometerUpdates()
		{
			accelerometer = null;
		}

		/// <summary>
		/// Stops gyroscope updates.
		/// </summary>
		public void StopGyroUpdates()
		{
			gyro = null;
		}

		/// <summary>
		/// Stops device-motion updates.
		/// </summary>
		public void StopDeviceMotionUpdates()
		{
			deviceMotion = null;
			deviceMotionPulled = false;
		}

		/// <summary>
		/// Starts handing readings on (every 50 ms) while any updates run.
		/// </summary>
		void run()
		{
			lock (sync)
			{
				if (thread != null)
				{
					return;
				}
				thread = new Thread(() =>
				{
					while (true)
					{
						lock (sync)
						{
							if (!AccelerometerActive && !GyroActive && !DeviceMotionActive)
							{
								thread = null;
								return;
							}
						}
						deliver();
						Thread.Sleep(50);
					}
				}) { IsBackground = true, Name = "Motion updates" };
				thread.Start();
			}
		}

		void deliver()
		{
			while (true)
			{
				double[] r;
				lock (readings)
				{
					if (delivered >= readings.Count)
					{
						return;
					}
					r = readings[delivered++];
				}
				CMAcceleration gravity = new CMAcceleration { X = r[0], Y = r[1], Z = r[2] };
				CMAcceleration rotation = new CMAcceleration { X = r[6], Y = r[7], Z = r[8] };
				var a = accelerometer;
				a?.Item1.AddOperation(() => a.Item2(new CMAccelerometerData { Acceleration = gravity }, null));
				var g = gyro;
				g?.Item1.AddOperation(() => g.Item2(new CMGyroData { RotationRate = rotation }, null));
				var m = deviceMotion;
				m?.Item1.AddOperation(() => m.Item2(motionOf(r), null));
			}
		}

		static CMDeviceMotion motionOf(double[] r)
		{
			return new CMDeviceMotion
			{
				Gravity = new CMAcceleration { X = r[0], Y = r[1], Z = r[2] },
				Attitude = new CMAttitude { Roll = r[3], Pitch = r[4], Yaw = r[5] },
				RotationRate = new CMAcceleration { X = r[6], Y = r[7], Z = r[8] }
			};
		}
	}
}
