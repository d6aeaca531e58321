using System.Globalization;
using WelmeBex.Resources;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// One on-board test result (service 05 or 06): the test, the component (monitor) it checks, the value
	/// measured and the limits it is held to, in the test's units.
	/// </summary>
	public sealed class TestResult
	{
		#region Constants

		/// <summary>
		/// The <see cref="ResultMinMaxTestValue"/> of a test that gave no value (it has not completed).
		/// </summary>
		public const double NoResult = double.MinValue;

		#endregion

		#region Initialization

		/// <summary>
		/// A result of a test the vehicle did not run: only its <see cref="Id"/>, <see cref="Component"/> and
		/// <see cref="PassFail"/> are set.
		/// </summary>
		public TestResult()
		{
			this.ResultMinMaxTestValue = NoResult;
			this.ResultEvaluation = string.Empty;
		}

		/// <summary>
		/// A result the vehicle gave: the value and the limits (null: the test has none) in units. A test whose
		/// value and limits are all zero has not completed.
		/// </summary>
		internal TestResult(int id, string component, string resultName, string units, double value, double? min, double? max, bool allZero)
		{
			this.Id = id;
			this.Component = component;
			this.ResultName = resultName;
			this.Units = units;
			this.TestExecutedOnVehicle = true;
			if (allZero)
			{
				this.PassFail = PassFailType.INCOMPLETE;
				this.ResultMinMaxTestValue = NoResult;
				this.ResultEvaluation = string.Empty;
				return;
			}
			this.ResultMinMaxTestValue = value;
			this.PassFail = (min.HasValue && value < min.Value) || (max.HasValue && value > max.Value) ? PassFailType.FAIL : PassFailType.PASS;
			this.ResultEvaluation = min.HasValue || max.HasValue
				? string.Format(CultureInfo.CurrentCulture, "({0} - {1})", Format(min), Format(max))
				: string.Empty;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The test: its monitor (service 06 MID, or the oxygen sensor) times 256 plus its test ID.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// The component (monitor) the test checks, e.g. "Catalyst bank 1".
		/// </summary>
		public string Component { get; set; }

		/// <summary>
		/// The test's name, e.g. "Rich to lean sensor threshold voltage".
		/// </summary>
		public string ResultName { get; }

		/// <summary>
		/// The units of the value and the limits; null when the vehicle gave them in units the app does not know.
		/// </summary>
		public string Units { get; }

		/// <summary>
		/// Whether the vehicle ran the test.
		/// </summary>
		public bool TestExecutedOnVehicle { get; set; }

		/// <summary>
		/// The outcome of the test.
		/// </summary>
		public PassFailType PassFail { get; set; }

		/// <summary>
		/// The value measured, in <see cref="Units"/>; <see cref="NoResult"/> when the test gave none.
		/// </summary>
		public double ResultMinMaxTestValue { get; }

		/// <summary>
		/// The limits the value is held to, e.g. "(0.4 - 0.5)"; empty when the test has none or gave no value.
		/// </summary>
		public string ResultEvaluation { get; }

		/// <summary>
		/// The outcome in words.
		/// </summary>
		public string PassFailText
		{
			get
			{
				switch (this.PassFail)
				{
					case PassFailType.PASS:
						return Localizer.S("Passed");
					case PassFailType.FAIL:
						return Localizer.S("Failed");
					case PassFailType.INCOMPLETE:
						return Localizer.S("Incomplete");
					default:
						return Localizer.S("Not supported");
				}
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Whether the value is given in units the app knows.
		/// </summary>
		public bool HasUnits()
		{
			return this.Units != null;
		}

		#endregion

		#region Private methods

		private static string Format(double? limit)
		{
			return limit.HasValue ? limit.Value.ToString("0.###", CultureInfo.CurrentCulture) : "-";
		}

		#endregion
	}
}
