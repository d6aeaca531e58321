using System;
using System.Collections.Generic;
using System.Linq;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.Tests.LiveData;
using WelmeBex.Tests.OBD2;
using Xunit;

namespace WelmeBex.Tests.Diagnostics
{
	/// <summary>
	/// The on-board test results of service 06 (CAN format) as the scan tool reads them, and the oxygen sensor
	/// results taken from them on CAN.
	/// </summary>
	[Collection("ScanTool")]
	public class OnBoardTestResultsTests : ScanToolTestBase
	{
		/// <summary>
		/// The replies of the engine ECU (7E8) of a CAN car (headers on, as the app keeps them with two ECUs) that
		/// supports monitors 01 (oxygen sensor bank 1 sensor 1: two tests in one reply) and 21 (catalyst bank 1,
		/// from the second support bitmap).
		/// </summary>
		private static readonly Dictionary<string, string> onBoardTests = new Dictionary<string, string>
		{
			{ "0600", "7E8 06 46 00 80 00 00 01" },
			{ "0620", "7E8 06 46 20 80 00 00 00" },
			{ "0601", "7E8 10 13 46 01 01 0A 0E 69\r7E8 21 0C CF 10 02 01 05 10\r7E8 22 00 00 00 00 00 00 00" },
			{ "0621", "7E8 10 0A 46 21 80 96 FF 38\r7E8 21 00 00 00 64 00 00 00" },
		};

		[Fact]
		public void TestRecordsAreScaledAndJudgedAndTheOxygenSensorsAreTheirOwnMonitors()
		{
			Func<string, string> car = SupportedPidsTests.TwoEcuCar();
			using (ScriptedAdapter adapter = new ScriptedAdapter(command => onBoardTests.TryGetValue(command, out string reply) ? reply : car(command)))
			{
				PointAt(adapter.Port);
				Assert.Null(Connect());

				Service06Results results = ScanToolOperations.Instance.GetTestResults();
				Service05Results oxygenSensors = ScanToolOperations.Instance.GetOxygenSensors();

				Assert.Equal("ECU 7E8", results.TestModuleResults.Single().ResultName);
				TestResult[] tests = results.TestModuleResults.Single().ToArray();
				Assert.Equal(new[] { 0x0101, 0x0105, 0x2180 }, tests.Select(t => t.Id));
				Assert.Equal("V", tests[0].Units);
				Assert.Equal(0.450058, tests[0].ResultMinMaxTestValue, 6);
				Assert.Equal(PassFailType.PASS, tests[0].PassFail);
				// A test whose value and limits are zero has not completed since the codes were cleared.
				Assert.Equal(PassFailType.INCOMPLETE, tests[1].PassFail);
				Assert.Equal(TestResult.NoResult, tests[1].ResultMinMaxTestValue);
				// Signed temperature: -20.0 °C, below its minimum of 0.
				Assert.Equal("Catalyst bank 1", tests[2].Component);
				Assert.Equal(-20.0, tests[2].ResultMinMaxTestValue, 6);
				Assert.Equal(PassFailType.FAIL, tests[2].PassFail);

				Assert.True(oxygenSensors.IsCANVehicle);
				Assert.Equal("Oxygen sensor bank 1 sensor 1", oxygenSensors.TestModuleResults.Single().ResultName);
				// The switch time gave no value: it does not reach the oxygen sensor rows.
				Assert.Equal(new[] { "Rich to lean sensor threshold voltage" }, oxygenSensors.TestModuleResults.Single().Select(t => t.ResultName));
			}
		}
	}
}
