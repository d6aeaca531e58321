/*
 * Checks the descriptions and values that GenericPIDResponse.FromData gives for quantities,
 * states, unknown PIDs, English units and data that is too short, along with the model year
 * VehicleGeneralInfo reads from a VIN. The constructor sets the current culture to invariant and
 * the UI culture to English so that numbers and texts match the expected strings, and Dispose
 * restores the cultures saved in the fields.
 */
using System;
using System.Globalization;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using Xunit;

namespace WelmeBex.Tests.Diagnostics
{
	/// <summary>
	/// How the freeze frame's PIDs are decoded (the SAE J1979 formulas), and the model year read from a VIN.
	/// </summary>
	public class PidDecodingTests : IDisposable
	{
		private readonly CultureInfo culture = CultureInfo.CurrentCulture;
		private readonly CultureInfo uiCulture = CultureInfo.CurrentUICulture;

		public PidDecodingTests()
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en");
		}

		public void Dispose()
		{
			CultureInfo.CurrentCulture = this.culture;
			CultureInfo.CurrentUICulture = this.uiCulture;
		}

		/// <summary>
		/// 0x1AF8 is 6904, and divided by 4 it gives 1726 rpm; PID 13 is shown by its number and
		/// its raw byte in hex.
		/// </summary>
		[Theory]
		[InlineData(0x0C, new byte[] { 0x1A, 0xF8 }, "Engine speed", "1726 rpm")]
		[InlineData(0x03, new byte[] { 0x02, 0x00 }, "Fuel system status", "Closed loop")]
		[InlineData(0x13, new byte[] { 0x7B }, "PID 13", "7B")]
		public void QuantitiesStatesAndUnknownPidsAreShown(int pid, byte[] data, string description, string value)
		{
			GenericPIDResponse response = GenericPIDResponse.FromData(pid, data, false);

			Assert.Equal(description, response.Description);
			Assert.Equal(value, response.Value);
		}

		[Fact]
		public void EnglishUnitsConvertTemperatureAndSpeed()
		{
			// 0x64 is 100, so 100 − 40 = 60 °C, which is 140 °F, and 100 km/h shows as 62 mph.
			Assert.Equal("140 °F", GenericPIDResponse.FromData(0x05, new byte[] { 0x64 }, true).Value);
			Assert.Equal("62 mph", GenericPIDResponse.FromData(0x0D, new byte[] { 0x64 }, true).Value);
		}

		[Fact]
		public void DataTooShortForTheFormulaGivesNoValue()
		{
			// Engine speed needs two bytes, so a single byte gives null.
			Assert.Null(GenericPIDResponse.FromData(0x0C, new byte[] { 0x1A }, false));
		}

		[Fact]
		public void ModelYearComesFromTheTenthVinCharacterAndTheCycleFromTheSeventh()
		{
			// Both VINs have R in tenth place; a letter in seventh place (E) selects 2024, a digit
			// (2) selects 1994, and a null VIN gives 0.
			Assert.Equal(2024, new VehicleGeneralInfo("0WBDX2E16RA000173").ModelYear);
			Assert.Equal(1994, new VehicleGeneralInfo("1HGCM8263RA000000").ModelYear);
			Assert.Equal(0, new VehicleGeneralInfo(null).ModelYear);
		}
	}
}
