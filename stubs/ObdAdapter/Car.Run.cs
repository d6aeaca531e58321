// Part of the stand-in OBD-II adapter (a device stand-in): a run from standstill, as on a drag strip.
using System;

namespace ObdAdapter
{
	public sealed partial class Car
	{
		#region Constants

		const double RunTopSpeedKmh = 250;
		const double RunLaunchSeconds = 1;
		const double RunMeters = 500;
		const double RunBrakingMetersPerSecond2 = 8;
		const double RunShiftRpm = 6500;

		/// <summary>Engine revolutions per km/h in each gear of a run.</summary>
		static readonly double[] runGears = { 130, 80, 58, 45, 37, 30 };

		#endregion

		#region Fields

		double runStartSeconds = double.NaN;
		double runTimeConstant;
		double runAccelerationSeconds;

		#endregion

		#region Public actions

		/// <summary>
		/// Drives a run: the car stands for a second, then goes at full throttle from standstill, its speed rising as
		/// a car's that reaches 100 km/h in <paramref name="zeroTo100Seconds"/> (speed = 250 km/h (1 - e^(-t/T))) and
		/// its revolutions rising through the gears, until it has covered 500 m (past the quarter mile); then it
		/// brakes to a stop and stands there until the next run.
		/// </summary>
		public void DriveRun(double zeroTo100Seconds = 8)
		{
			if (!(zeroTo100Seconds > 0))
				throw new ArgumentOutOfRangeException(nameof(zeroTo100Seconds));
			lock (this.sync)
			{
				this.Update();
				this.engineRunning = true;
				this.runTimeConstant = zeroTo100Seconds / -Math.Log(1 - 100 / RunTopSpeedKmh);
				double low = 0, high = 3600;
				while (high - low > 0.001)
				{
					double middle = (low + high) / 2;
					if (this.RunMetersAt(middle) < RunMeters)
						low = middle;
					else
						high = middle;
				}
				this.runAccelerationSeconds = high;
				this.runStartSeconds = this.simulatedSeconds;
			}
		}

		#endregion

		#region Simulation

		/// <summary>Metres covered after accelerating for t seconds.</summary>
		double RunMetersAt(double t)
		{
			return RunTopSpeedKmh / 3.6 * (t - this.runTimeConstant * (1 - Math.Exp(-t / this.runTimeConstant)));
		}

		/// <summary>Sets the speed, load, throttle and revolutions of a run, once one was driven. Call inside the lock.</summary>
		void ComputeRun(CarValues v, double idleRpm)
		{
			if (double.IsNaN(this.runStartSeconds))
				return;
			double t = this.simulatedSeconds - this.runStartSeconds - RunLaunchSeconds;
			double speed = 0;
			if (t >= 0 && t < this.runAccelerationSeconds)
			{
				speed = RunTopSpeedKmh * (1 - Math.Exp(-t / this.runTimeConstant));
				v.LoadPercent = 95;
				v.ThrottlePercent = 100;
			}
			else if (t >= this.runAccelerationSeconds)
			{
				double top = RunTopSpeedKmh * (1 - Math.Exp(-this.runAccelerationSeconds / this.runTimeConstant));
				speed = Math.Max(0, top - RunBrakingMetersPerSecond2 * 3.6 * (t - this.runAccelerationSeconds));
				v.LoadPercent = 8;
				v.ThrottlePercent = 14.5;
			}
			else
			{
				v.LoadPercent = 22;
				v.ThrottlePercent = 14.5;
			}
			double rpm = speed * runGears[runGears.Length - 1];
			foreach (double gear in runGears)
			{
				if (speed * gear <= RunShiftRpm)
				{
					rpm = speed * gear;
					break;
				}
			}
			v.SpeedKmh = speed;
			v.Rpm = Math.Max(idleRpm, rpm);
		}

		#endregion
	}
}
