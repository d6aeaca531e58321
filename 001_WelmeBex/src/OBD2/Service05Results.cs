using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The oxygen sensor test results (service 05; on CAN, where service 05 is not offered, the oxygen sensor
	/// monitors of service 06): one module per oxygen sensor, with the results of its tests.
	/// </summary>
	public sealed class Service05Results
	{
		internal Service05Results(bool isCANVehicle, IList<TestModuleResult> testModuleResults, string units)
		{
			this.IsCANVehicle = isCANVehicle;
			this.TestModuleResults = testModuleResults;
			this.Units = units;
		}

		/// <summary>
		/// Whether the vehicle gave results.
		/// </summary>
		public bool Success
		{
			get { return this.TestModuleResults.Count > 0; }
		}

		/// <summary>
		/// Whether the vehicle is connected on CAN (the results come from service 06).
		/// </summary>
		public bool IsCANVehicle { get; }

		/// <summary>
		/// The results of each oxygen sensor, in sensor order.
		/// </summary>
		public IList<TestModuleResult> TestModuleResults { get; }

		/// <summary>
		/// The unit system the results are shown in.
		/// </summary>
		public string Units { get; }
	}
}
