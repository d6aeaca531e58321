/*
 * Checks the parameter table against the SAE J1979 rules using fixed data bytes, with no adapter
 * involved. Each case finds a PID by number, then decodes or describes its bytes, keeps
 * statistics, or reads support bits.
 */
using System;
using System.Globalization;
using System.Linq;
using WelmeBex.OBD2;
using Xunit;

namespace WelmeBex.Tests.LiveData
{
	/// <summary>
	/// The SAE J1979 rules of the standard parameters: formulas, states, display and support bitmaps.
	/// </summary>
	public class PidTests
	{
		private static byte[] Bytes(string hex)
		{
			return Convert.FromHexString(hex);
		}

		[Theory]
		[InlineData(0x0C, "1AF8", 1726)]
		[InlineData(0x05, "7B", 83)]
		[InlineData(0x04, "FF", 100)]
		[InlineData(0x06, "00", -100)]
		[InlineData(0x0E, "00", -64)]
		[InlineData(0x10, "012C", 3)]
		[InlineData(0x32, "FFFC", -1)]
		[InlineData(0x42, "3A98", 15)]
		[InlineData(0x44, "8000", 1)]
		[InlineData(0x54, "0000", -32767)]
		[InlineData(0x5D, "6900", 0)]
		public void FormulasTurnTheDataBytesIntoValues(int number, string data, double expected)
		{
			// Compared to 6 decimals. For 0C, (0x1A×256 + 0xF8)/4 = 6904/4 = 1726 rpm.
			Assert.Equal(expected, PID.Find(number).Decode(Bytes(data)), 6);
		}

		[Theory]
		[InlineData(0x01, "82070000", "MIL on, 2 DTCs")]
		[InlineData(0x03, "0204", "Closed loop / Open loop (load or deceleration)")]
		[InlineData(0x03, "0300", "0x03")]
		[InlineData(0x1C, "01", "OBD-II (CARB)")]
		[InlineData(0x51, "04", "Diesel")]
		[InlineData(0x0C, "1AF8", "1726 rpm")]
		[InlineData(0x10, "012C", "3.00 g/s")]
		[InlineData(0x30, "29", "41")]
		public void ValuesAreShownWithTheirDecimalsAndUnitsAndStatesInWords(int number, string data, string expected)
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			// Forces "." as the decimal point for texts such as "3.00 g/s". The finally block puts
			// the thread's culture back for later tests.
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				Assert.Equal(expected, PID.Find(number).Describe(Bytes(data)));
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void StatisticsKeepTheLowestHighestAndAverage()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				// Starts at 900, then adds 700 and 1400, giving min 700, max 1400 and average
				// (900+700+1400)/3 = 1000.
				PIDStatistics statistics = new PIDStatistics(PID.Find(0x0C), 900).With(700).With(1400);
				Assert.Equal("(min 700, avg 1000, max 1400)", statistics.ToString());
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void SupportBitmapsCountFromTheBitmapPid()
		{
			// The first byte's top bit stands for the base PID plus 1. So BE (10111110) gives 01
			// and 03 to 07, and the last bit of 13 gives 20. From base 20, 80000001 gives 21 and
			// 40.
			Assert.Equal(new[] { 0x01, 0x03, 0x04, 0x05, 0x06, 0x07, 0x0C, 0x0D, 0x0E, 0x0F, 0x10, 0x11, 0x13, 0x15, 0x1C, 0x1F, 0x20 }, PID.DecodeSupported(0x00, Bytes("BE1FA813")));
			Assert.Equal(new[] { 0x21, 0x40 }, PID.DecodeSupported(0x20, Bytes("80000001")));
		}
	}
}
