/*
 * Builds responses from a PID and its raw data bytes, and checks the request code, the count and
 * the value that graphs take from them.
 */
using WelmeBex.OBD2;
using Xunit;

namespace WelmeBex.Tests.Logs
{
	/// <summary>
	/// What the graphs read from a response: its request code, its count and its value.
	/// </summary>
	public class PidResponseTests
	{
		[Fact]
		public void MonitorStatusCountsTheStoredCodesWithoutTheMilBit()
		{
			PIDResponse response = new PIDBlock(PID.GET_DTC, new byte[] { 0x83, 0x07, 0xE5, 0x00 }).Response;

			Assert.Equal(PID.GET_DTC.PidCode, response.PID);
			// 0x83 without the MIL bit 0x80 leaves 3 stored codes. This status has no numeric
			// value, so Value is NaN.
			Assert.Equal(3, response.tx);
			Assert.True(double.IsNaN(response.Value));
		}

		[Fact]
		public void PendingCodesCountTwoBytesACode()
		{
			// Four data bytes, at two bytes a code, make 2 codes.
			Assert.Equal(2, new PIDBlock(PID.GET_CONTINUOUS_DTC, new byte[] { 0x01, 0x33, 0x04, 0x20 }).Response.tx);
			Assert.Equal("07", PID.GET_CONTINUOUS_DTC.PidCode);
		}

		[Fact]
		public void EngineSpeedResponseGivesItsValue()
		{
			PIDResponse response = new PIDBlock(PID.Find(0x0C), new byte[] { 0x1A, 0xF8 }).Response;

			Assert.Equal("010C", response.PID);
			Assert.Equal(1726, response.Value);
		}
	}
}
