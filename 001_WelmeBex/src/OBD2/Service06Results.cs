using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WelmeBex.Resources;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The on-board test results of service 06 (SAE J1979, CAN format): per answering ECU, the result of each test
	/// of each monitor (MID) the vehicle supports.
	/// </summary>
	public sealed class Service06Results
	{
		#region Private fields

		private static readonly string[] oxygenSensorTests =
		{
			"Rich to lean sensor threshold voltage", "Lean to rich sensor threshold voltage", "Low sensor voltage for switch time calculation",
			"High sensor voltage for switch time calculation", "Rich to lean sensor switch time", "Lean to rich sensor switch time",
			"Minimum sensor voltage for test cycle", "Maximum sensor voltage for test cycle", "Time between sensor transitions", "Sensor period"
		};

		#endregion

		#region Initialization

		internal Service06Results(IList<TestModuleResult> testModuleResults)
		{
			this.TestModuleResults = testModuleResults;
		}

		#endregion

		#region Public members

		/// <summary>
		/// Whether the vehicle gave results.
		/// </summary>
		public bool Success
		{
			get { return this.TestModuleResults.Count > 0; }
		}

		/// <summary>
		/// The results of each ECU that answered, in address order.
		/// </summary>
		public IList<TestModuleResult> TestModuleResults { get; }

		/// <summary>
		/// Whether the results are shown by the component (monitor) they test: when the vehicle names the monitor of
		/// each result, as it does on CAN.
		/// </summary>
		public bool IsGroupByComponent()
		{
			return this.TestModuleResults.Any(module => module.Any(result => result.Component != null));
		}

		/// <summary>
		/// The tests (see <see cref="TestResult.Id"/>) the vehicle gave results of, in order.
		/// </summary>
		public IList<int> GetPossibleTestIDs()
		{
			return this.TestModuleResults.SelectMany(module => module).Select(result => result.Id).Distinct().OrderBy(id => id).ToList();
		}

		/// <summary>
		/// The tests the ECU gave results of; those of every ECU for <see cref="EcuId.Unknown"/>.
		/// </summary>
		public IEnumerable<Mode06EcuTest> GetMode06ResultForEcu(EcuId ecu)
		{
			return this.TestModuleResults.Where(module => ecu.IsUnknown || module.ResultName == ecu.DisplayTitle)
				.SelectMany(module => module.Select(result => new Mode06EcuTest(result)));
		}

		/// <summary>
		/// The component (monitor) a test checks, e.g. "Catalyst bank 1"; null for a monitor SAE J1979 does not name.
		/// </summary>
		public static string ComponentForServiceSixID(int testId)
		{
			return MonitorName(testId >> 8);
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// The name of a monitor (MID) of SAE J1979; null for one it does not name.
		/// </summary>
		internal static string MonitorName(int mid)
		{
			if (mid >= 0x01 && mid <= 0x10)
				return Localizer.S("Oxygen sensor bank {0} sensor {1}", (mid - 0x01) / 4 + 1, (mid - 0x01) % 4 + 1);
			if (mid >= 0x41 && mid <= 0x50)
				return Localizer.S("Oxygen sensor heater bank {0} sensor {1}", (mid - 0x41) / 4 + 1, (mid - 0x41) % 4 + 1);
			if (mid >= 0xA2 && mid <= 0xAD)
				return Localizer.S("Misfire cylinder {0}", mid - 0xA1);
			switch (mid)
			{
				case 0x39:
					return Localizer.S("EVAP system (cap off)");
				case 0x3A:
					return Localizer.S("EVAP system (0.090\")");
				case 0x3B:
					return Localizer.S("EVAP system (0.040\")");
				case 0x3C:
					return Localizer.S("EVAP system (0.020\")");
				case 0x3D:
					return Localizer.S("Purge flow");
				case 0xA1:
					return Localizer.S("Misfire general data");
			}
			foreach ((int first, int last, string name) in new[]
			{
				(0x21, 0x24, "Catalyst bank {0}"), (0x31, 0x34, "EGR bank {0}"), (0x35, 0x38, "VVT bank {0}"),
				(0x61, 0x64, "Heated catalyst bank {0}"), (0x71, 0x74, "Secondary air {0}"), (0x81, 0x84, "Fuel system bank {0}"),
				(0x85, 0x86, "Boost pressure control bank {0}"), (0x90, 0x91, "NOx adsorber bank {0}"),
				(0x98, 0x99, "NOx/SCR catalyst bank {0}"), (0xB0, 0xB1, "PM filter bank {0}")
			})
			{
				if (mid >= first && mid <= last)
					return Localizer.S(name, mid - first + 1);
			}
			return null;
		}

		/// <summary>
		/// The name of a test (TID) of a monitor: SAE J1979 names the oxygen sensor tests 01 to 0A; the others are the
		/// manufacturer's.
		/// </summary>
		internal static string TestName(int mid, int tid)
		{
			if (mid >= 0x01 && mid <= 0x10 && tid >= 0x01 && tid <= oxygenSensorTests.Length)
				return Localizer.S(oxygenSensorTests[tid - 1]);
			return Localizer.S("Test {0}", tid.ToString("X2", CultureInfo.InvariantCulture));
		}

		#endregion
	}
}
