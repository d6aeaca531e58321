// Part of the stand-in OBD-II adapter (a device stand-in): the commands read from its standard input.
using System;
using System.Globalization;

namespace ObdAdapter
{
	/// <summary>
	/// The commands a user types to the running adapter, one a line: <c>run [seconds]</c> drives a run from standstill
	/// (<see cref="Car.DriveRun"/>; the seconds from 0 to 100 km/h, 8 by default). Other lines are ignored.
	/// </summary>
	static class InputCommands
	{
		/// <summary>Carries out one line of input on the car.</summary>
		internal static void Run(Car car, string line)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0] != "run")
				return;
			double seconds = 8;
			if (words.Length > 1 && !(double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds > 0))
			{
				Console.Error.WriteLine("usage: run [seconds from 0 to 100 km/h]");
				return;
			}
			car.DriveRun(seconds);
			Console.WriteLine("ObdAdapter: the car drives a run from standstill (0-100 km/h in " + seconds.ToString(CultureInfo.InvariantCulture) + " s)");
		}
	}
}
