using System;
using WelmeBex.Utilities;
using Xunit;

namespace WelmeBex.Tests.Logs
{
	/// <summary>
	/// How a trip meter counts its live value over time.
	/// </summary>
	public class TripMeterTests
	{
		[Fact]
		public void ALiveValueCountsUntilTheNextOneButNoLongerThanItHolds()
		{
			TripMeter distance = new TripMeter("Trip Meter", null, "km", 0x0D, speed => speed);
			DateTime start = new DateTime(2026, 1, 1, 12, 0, 0);

			distance.Sample("Vehicle speed", 36, start);
			distance.Sample("Engine speed", 3000, start.AddSeconds(1));
			distance.Sample("Vehicle speed", 72, start.AddSeconds(2));
			Assert.Equal(0.02, distance.Total, 6);

			// No newer value: 72 km/h counts for 5 seconds, not 60.
			distance.Update(start.AddSeconds(62));
			Assert.Equal(0.12, distance.Total, 6);
		}
	}
}
