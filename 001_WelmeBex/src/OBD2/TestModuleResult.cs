using System.Collections.Generic;
using System.Linq;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The test results of one module (an ECU, or one sensor), in the order they were read.
	/// </summary>
	public sealed class TestModuleResult : List<TestResult>
	{
		internal TestModuleResult(string resultName, IEnumerable<TestResult> results) : base(results)
		{
			this.ResultName = resultName;
		}

		/// <summary>
		/// The module's name, e.g. "ECU 7E8".
		/// </summary>
		public string ResultName { get; }

		/// <summary>
		/// The module's results of the test (see <see cref="TestResult.Id"/>).
		/// </summary>
		public List<TestResult> GetResultsForTestID(int testId)
		{
			return this.Where(result => result.Id == testId).ToList();
		}
	}
}
