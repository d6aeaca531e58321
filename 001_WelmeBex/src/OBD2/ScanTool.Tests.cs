using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The scan tool's reads of the on-board tests: service 06 (CAN format) and the oxygen sensor tests of service 05.
	/// </summary>
	public sealed partial class ScanTool
	{
		#region Internal methods

		/// <summary>
		/// Reads the results of service 06 (CAN format) of the monitors (MIDs) the vehicle supports and
		/// <paramref name="includeMonitor"/> accepts, one module per answering ECU; none when the vehicle gives no
		/// service 06 results. Throws as <see cref="Request"/> does.
		/// </summary>
		internal IList<TestModuleResult> ReadOnBoardTests(Func<int, bool> includeMonitor)
		{
			SortedSet<int> monitors;
			try
			{
				monitors = this.ReadSupportedPids("06");
			}
			catch (NoDataException)
			{
				return new List<TestModuleResult>();
			}

			SortedDictionary<EcuId, List<TestResult>> byEcu = new SortedDictionary<EcuId, List<TestResult>>();
			foreach (int mid in monitors.Where(m => m % 0x20 != 0 && includeMonitor(m)))
			{
				foreach (EcuMessage answer in this.RequestOrNone(string.Format(CultureInfo.InvariantCulture, "06{0:X2}", mid)).Where(m => !m.IsNegative && m.Data.Length >= 2 && m.Data[1] == mid))
				{
					List<TestResult> results;
					if (!byEcu.TryGetValue(answer.Ecu, out results))
						byEcu[answer.Ecu] = results = new List<TestResult>();
					// Each test: the MID, the TID, the unit and scaling ID, then the value, minimum and maximum (two bytes each).
					byte[] d = answer.Data;
					for (int i = 1; i + 9 <= d.Length; i += 9)
					{
						string units;
						int raw = d[i + 3] << 8 | d[i + 4], rawMin = d[i + 5] << 8 | d[i + 6], rawMax = d[i + 7] << 8 | d[i + 8];
						double value = TestScaling.Decode(d[i + 2], raw, out units);
						double min = TestScaling.Decode(d[i + 2], rawMin, out units);
						double max = TestScaling.Decode(d[i + 2], rawMax, out units);
						results.Add(new TestResult(d[i] << 8 | d[i + 1], Service06Results.MonitorName(d[i]), Service06Results.TestName(d[i], d[i + 1]), units, value, min, max, raw == 0 && rawMin == 0 && rawMax == 0));
					}
				}
			}
			return byEcu.Select(ecu => new TestModuleResult(ecu.Key.DisplayTitle, ecu.Value)).ToList();
		}

		/// <summary>
		/// Reads the oxygen sensor tests of service 05 (tests 01 to 0A) of each sensor that service 01 PID 13 says is
		/// present (sensor 1 to 8: bank 1 sensors 1 to 4, then bank 2); a test the vehicle does not answer is left
		/// out. Throws as <see cref="Request"/> does.
		/// </summary>
		internal IList<TestResult> ReadOxygenSensorTests()
		{
			List<TestResult> results = new List<TestResult>();
			EcuMessage present = this.RequestOrNone("0113").FirstOrDefault(m => !m.IsNegative && m.Data.Length >= 3);
			for (int sensor = 1; present != null && sensor <= 8; sensor++)
			{
				if ((present.Data[2] & (1 << (sensor - 1))) == 0)
					continue;
				for (int tid = 0x01; tid <= 0x0A; tid++)
				{
					EcuMessage answer = this.RequestOrNone(string.Format(CultureInfo.InvariantCulture, "05{0:X2}{1:X2}", tid, sensor)).FirstOrDefault(m => !m.IsNegative && m.Data.Length >= 4);
					if (answer == null)
						continue;
					// Voltages count 0.005 V, switch times 0.004 s, transition times and periods 0.04 s.
					bool voltage = tid <= 0x04 || tid == 0x07 || tid == 0x08;
					double scale = voltage ? 0.005 : tid <= 0x06 ? 0.004 : 0.04;
					byte[] d = answer.Data;
					results.Add(new TestResult(sensor << 8 | tid, Service06Results.MonitorName(sensor), Service06Results.TestName(sensor, tid), voltage ? "V" : "s",
						d[3] * scale, d.Length >= 6 ? d[4] * scale : (double?)null, d.Length >= 6 ? d[5] * scale : (double?)null, false));
				}
			}
			return results;
		}

		#endregion
	}
}
