/*
 * Holds a mutable three-axis vector, and a subclass that averages a run of points into its own X,
 * Y and Z. StartAveraging begins a run, AveragePoint adds points and ignores them outside a run,
 * and the run ends by itself after 100 points.
 */
namespace WelmeBex.Mobile.Applications.Components
{
	class VectorData
	{
		private double _x;
		private double _y;
		private double _z;

		internal VectorData()
		{
		}

		internal VectorData(double x, double y, double z)
		{
			_x = x;
			_y = y;
			_z = z;
		}

		internal double X { get { return _x; } set { _x = value; } }
		internal double Y { get { return _y; } set { _y = value; } }
		internal double Z { get { return _z; } set { _z = value; } }

		internal void NegateAll()
		{
			_x = 0.0 - _x;
			_y = 0.0 - _y;
			_z = 0.0 - _z;
		}
	}

	class VectorAverageData : VectorData
	{
		private double xSum;
		private double ySum;
		private double zSum;

		private object syncLock = new object();

		internal bool IsAveraging { get; private set; }
		internal int NumberOfAveragedPoints { get; private set; }

		internal void StartAveraging()
		{
			lock (syncLock)
			{
				xSum = 0.0;
				ySum = 0.0;
				zSum = 0.0;

				NumberOfAveragedPoints = 0;
				IsAveraging = true;
			}
		}

		internal void StopAveraging()
		{
			lock (syncLock)
			{
				// The mean is the sum divided by the count: 100 X samples summing to 5.0 give X =
				// 0.05.
				X = xSum / NumberOfAveragedPoints;
				Y = ySum / NumberOfAveragedPoints;
				Z = zSum / NumberOfAveragedPoints;

				NumberOfAveragedPoints = 0;
				IsAveraging = false;
			}
		}

		internal void AveragePoint(VectorData point)
		{
			if (IsAveraging == true)
			{
				lock (syncLock)
				{
					xSum += point.X;
					ySum += point.Y;
					zSum += point.Z;

					++NumberOfAveragedPoints;

					// StopAveraging takes the same lock again, which a lock statement allows on
					// the same thread.
					if (NumberOfAveragedPoints >= 100)
					{
						StopAveraging();
					}
				}
			}
		}
	}
}
