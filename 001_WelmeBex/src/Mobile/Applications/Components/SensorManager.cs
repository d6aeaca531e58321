using System;
using CoreMotion;
using System.Collections.Generic;
using WelmeBex.Utilities.Sensors;
using Foundation;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Singleton owning one CMMotionManager; readers register the sensors they need, and every
	/// change stops all updates and restarts them for the combined set.
	/// </summary>
	class SensorManager
	{
		#region Private members

		class SensorReaderDelegate : IReadSensors
		{
			private SensorMeasuringDevice[] _requiredSensors;

			public SensorReaderDelegate(SensorMeasuringDevice[] requiredSensors)
			{
				_requiredSensors = requiredSensors;
			}

			public SensorMeasuringDevice[] RequiredSensors { get { return _requiredSensors; } }

			public event EventHandler RequiredSensorsChanged;

			/// <summary>
			/// The supplied EventArgs is ignored; subscribers always receive a fresh empty
			/// EventArgs.
			/// </summary>
			protected void OnRequiredSensorsChanged(EventArgs e)
			{
				if (RequiredSensorsChanged != null)
					this.RequiredSensorsChanged(this, new EventArgs());
			}
		}

		private HashSet<SensorMeasuringDevice> registeredMeasuringDevices;
		private List<IReadSensors> registeredSensorReaders;

		private VectorData gravity;
		private VectorAverageData rollPitchYawOffset = new VectorAverageData();

		private CMMotionManager motionManager;
		private NSOperationQueue _operationQueue;

		#endregion

		#region Initialization

		private static SensorManager _instance = null;
		private SensorManager()
		{
			motionManager = new CMMotionManager();
		}

		internal static SensorManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new SensorManager();

				return _instance;
			}
		}

		#endregion

		#region Internal members

		/// <summary>
		/// Older devices flip the stored zero in place; newer devices derive roll and pitch from
		/// the latest gravity sample, or start a 100-sample attitude average when none has arrived
		/// yet.
		/// </summary>
		internal void ZeroSensors()
		{
			VectorData attitude = Settings.BlueDriver.AttitudeSensorZero;

			switch (CurrentApplication.DeviceType)
			{
				case DeviceType.IphoneFourOrEarlier:
				case DeviceType.IphoneFive:
				{
					attitude.NegateAll();
					Settings.BlueDriver.AttitudeSensorZero = attitude;
					break;
				}

				case DeviceType.IphoneSix:
				case DeviceType.IphoneSixSplus:
				case DeviceType.IphoneFourInchCurrent:
				case DeviceType.IpadPro:
				default:
				{
					if (gravity == null)
					{
						rollPitchYawOffset.StartAveraging();
					}
					else
					{
						// Example: gravity (0, 0, -1) gives Atan2(0, 1) = 0 and Atan2(0, 1) = 0,
						// so a phone lying flat stores a zero of (0, 0, 0).
						attitude.X = -1 * Math.Atan2(-gravity.X, -gravity.Z);
						attitude.Y = -1 * Math.Atan2(gravity.Y, Math.Sqrt((gravity.X * gravity.X) + (gravity.Z * gravity.Z)));
						// Yaw is never zeroed because gravity carries no heading information.
						attitude.Z = 0;

						Settings.BlueDriver.AttitudeSensorZero = attitude;
					}
					break;
				}
			}
		}

		private static void DispatchAccelerometerData(VectorData data)
		{
			// Invert the Y and Z values on the incoming data
			data.Y = data.Y * -1.0;
			data.Z = data.Z * -1.0;
		}

		private void DispatchAccelerometerWithGravityData(VectorData data)
		{
			// Stored as the offset from the saved zero, and a non-null value is what switches
			// ZeroSensors and DispatchAttitudeData to their gravity-based branches.
			gravity = new VectorData()
			{
				X = data.X - Settings.BlueDriver.AttitudeSensorZero.X,
				Y = data.Y - Settings.BlueDriver.AttitudeSensorZero.Y,
				Z = data.Z - Settings.BlueDriver.AttitudeSensorZero.Z
			};
		}

		private static void DispatchGyroscopeData(VectorData data)
		{
			// nothing to do here
		}

		private void DispatchAttitudeData(VectorData data)
		{
			switch (CurrentApplication.DeviceType)
			{
				case DeviceType.IphoneFourOrEarlier:
				case DeviceType.IphoneFive:
				{
					// Subtract the zero values for each axis
					data.X -= Settings.BlueDriver.AttitudeSensorZero.X;
					data.Y -= Settings.BlueDriver.AttitudeSensorZero.Y;
					data.Z -= Settings.BlueDriver.AttitudeSensorZero.Z;

					// Invert the Y and Z values on the incoming data
					data.Y = data.Y * -1.0;
					data.Z = data.Z * -1.0;
					break;
				}

				case DeviceType.IphoneSix:
				case DeviceType.IphoneSixSplus:
				case DeviceType.IphoneFourInchCurrent:
				case DeviceType.IpadPro:
				default:
				{
					// While averaging, samples only feed the offset and the data passed in is left
					// unchanged.
					if (rollPitchYawOffset.IsAveraging)
					{
						rollPitchYawOffset.AveragePoint(new VectorData()
						{
							X = 0 - data.Y,
							Y = 0 - data.X,
							Z = 0 - data.Z
						});
					}
					else
					{
						double originalX = data.X;

						if (gravity == null)
						{
							// Axes are swapped as well as negated: X takes the negated incoming Y
							// and Y the negated incoming X, which is why X is saved first.
							data.X = 0 - data.Y;
							data.Y = 0 - originalX;
							data.Z = 0 - data.Z;
						}
						else
						{
							data.X = 0 - rollPitchYawOffset.X - data.Y;
							data.Y = 0 - rollPitchYawOffset.Y - originalX;
							data.Z = 0 - rollPitchYawOffset.Z - data.Z;
						}
					}
					break;
				}
			}
		}

		private static void DispatchMagnetometerData(VectorData data)
		{
			// nothing to do here
		}

		internal void RegisterSensorReader(IReadSensors sensorReader)
		{
			// Only the first reader's RequiredSensorsChanged is subscribed; later readers are
			// added without a handler.
			if (registeredSensorReaders == null)
			{
				registeredSensorReaders = new List<IReadSensors>();
				sensorReader.RequiredSensorsChanged += new EventHandler(SensorReader_RequiredSensorsChanged);
			}

			registeredSensorReaders.Add(sensorReader);
			
			// The device set keeps the sensors of earlier readers and gains this reader's.
			if (registeredMeasuringDevices == null)
				registeredMeasuringDevices = new HashSet<SensorMeasuringDevice>();
			SensorMeasuringDevice[] updatedDevices = sensorReader.RequiredSensors;
			foreach (SensorMeasuringDevice device in updatedDevices)
				registeredMeasuringDevices.Add(device);

			RefreshMonitoredSensors();
		}

		/// <summary>
		/// Unregisters the sensor reader.
		/// </summary>
		/// <param name="sensorReader">Sensor reader.</param>
		public void UnRegisterSensorReader(IReadSensors sensorReader)
		{
			// Throws if no reader was ever registered, because the list is created on first
			// registration.
			if (registeredSensorReaders.Remove(sensorReader))
			{
				// If list is still greater than one, then we can remove the corresponding devices...
				if (registeredSensorReaders.Count > 1)
				{
					SensorMeasuringDevice[] updatedDevices = sensorReader.RequiredSensors;
					foreach (SensorMeasuringDevice device in updatedDevices)
						registeredMeasuringDevices.Remove(device);
				}

				RefreshMonitoredSensors();
			}
		}

		/// <summary>
		/// Refreshs the sensors, the function to call if any settings related to the sensors need to be changed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">The event data.</param>
		private void SensorReader_RequiredSensorsChanged(object sender, EventArgs e)
		{
			RefreshMonitoredSensors();
		}

		/// <summary>
		/// Clearing gravity sends the next ZeroSensors call down the averaging path, and the offset
		/// is replaced, so an average in progress is lost.
		/// </summary>
		internal void RefreshMonitoredSensors()
		{
			// Reset the average associated with the axes.
			if (gravity != null)
			{
				// start motion
				motionManager.ShowsDeviceMovementDisplay = false;
				motionManager.StartDeviceMotionUpdates(this.OperationQueue, delegate(CMDeviceMotion data, NSError error)
				{
					// Sensor Reader
					if (data != null)
					{
						DeviceMotionHandler(data, error);
					}
				});

				gravity = null;
			}

			rollPitchYawOffset = new VectorAverageData();

			// Stop comes before the restart so every update stream is started again for the
			// current device set.
			this.Stop();
			this.updateAutoModeConfig();
		}

		private void updateAutoModeConfig()
		{
			if (registeredMeasuringDevices != null)
			{
				List<SensorMeasuringDevice> devices = new List<SensorMeasuringDevice>(registeredMeasuringDevices);
				this.Start(devices.ToArray());
			}
			else
				this.Start(new SensorMeasuringDevice[0]);
		}

		#endregion

		#region Properties

		NSOperationQueue OperationQueue 
		{
			get
			{
				if (_operationQueue == null)
					_operationQueue = new NSOperationQueue();
				return _operationQueue;
			}
		}
		#endregion

		#region Motion

		// Initial settings to determine which sensors need to be monitored.
		internal void Start(SensorMeasuringDevice[] measuringDevices)
		{
			// Called with an empty vector so the attitude path runs once before any updates are
			// started.
			DispatchAttitudeData(new VectorData());

			bool foundGravity = false;
			if (measuringDevices != null)
				foreach (SensorMeasuringDevice device in measuringDevices)
				{
					if (device == SensorMeasuringDevice.Accelerometer)
					{
						// start the accelerometer
						motionManager.ShowsDeviceMovementDisplay = true;
						motionManager.StartAccelerometerUpdates(this.OperationQueue, delegate(CMAccelerometerData data, NSError error)
						{
							// Sensor Reader
							// need to make sure we have a valid data pass, if data and error both nill check that is it
							if (data != null)
							{
								AccelerometerHandler(data, error);
							}
						});
					}
					if (device == SensorMeasuringDevice.AccelerometerWithGravity)
					{
						// start motion
						motionManager.ShowsDeviceMovementDisplay = true;
						motionManager.StartDeviceMotionUpdates(this.OperationQueue, delegate(CMDeviceMotion data, NSError error)
						{
							// Sensor Reader
							if (data != null)
							{
								DeviceMotionHandler(data, error);
							}
						});

						foundGravity = true;
					}
					if (device == SensorMeasuringDevice.Gyroscope)
					{
						// start gyro
						motionManager.ShowsDeviceMovementDisplay = true;
						motionManager.StartGyroUpdates(this.OperationQueue, delegate(CMGyroData data, NSError error)
						{
							// Sensor Reader
							if (data != null)
							{
								GyroHandler(data, error);
							}
						});
					}
				}

			// Attitude is always read through device motion.
			if (!foundGravity)
			{
				// start motion, no need to show device movement display
				motionManager.StartDeviceMotionUpdates(this.OperationQueue, delegate(CMDeviceMotion data, NSError error)
				{
					// Sensor Reader
					if (data != null)
					{
						DeviceMotionHandler(data, error);
					}
				});
			}
		}
		// Setup stop for all possible cases
		internal void Stop()
		{
			// Each stream is stopped only when active, so this is safe to call repeatedly.
			if (motionManager.AccelerometerActive)
				motionManager.StopAccelerometerUpdates();

			if (motionManager.DeviceMotionActive)
				motionManager.StopDeviceMotionUpdates();

			if (motionManager.GyroActive)
				motionManager.StopGyroUpdates();

			motionManager.ShowsDeviceMovementDisplay = false;
		}

		// Accelerometer Data
		private void AccelerometerHandler(CMAccelerometerData data, NSError error)
		{
			DispatchAccelerometerData(new VectorData(data.Acceleration.X, data.Acceleration.Y, data.Acceleration.Z));
		}

		// Gyro, what was RotRate
		private void GyroHandler(CMGyroData data, NSError error)
		{
			DispatchGyroscopeData(new VectorData(data.RotationRate.X, data.RotationRate.Y, data.RotationRate.Z));
		}

		// Device motion data
		private void DeviceMotionHandler(CMDeviceMotion data, NSError error)
		{
			DispatchAccelerometerWithGravityData(new VectorData(data.Gravity.X, data.Gravity.Y, data.Gravity.Z));
			DispatchAttitudeData(new VectorData(data.Attitude.Roll, data.Attitude.Pitch, data.Attitude.Yaw));
		}

		#endregion

	}
}
