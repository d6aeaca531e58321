using System;
using System.Collections.Concurrent;
using System.Linq;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// How a quantity is worked out from the vehicle's parameters, with its description and units: a standard
	/// parameter's own value (<see cref="Of"/>), or one of the performance screen's quantities (<see cref="Named"/>):
	/// the vehicle speed (01 0D), the engine speed (01 0C), the engine torque, that is the actual engine percent
	/// torque (01 62) of the engine reference torque (01 63), and the engine power, that torque times the engine's
	/// angular speed, in horsepower.
	/// </summary>
	public sealed class PIDEquation
	{
		#region Private fields

		private const double WattsPerHorsepower = 745.7;

		private static readonly ConcurrentDictionary<PID, PIDEquation> ofPids = new ConcurrentDictionary<PID, PIDEquation>();
		private static readonly PIDEquation none = new PIDEquation(null, string.Empty, string.Empty, null);
		private static readonly PIDEquation[] performance =
		{
			new PIDEquation(PID.Find(0x0D), "Speed", "km/h", value => value(0x0D)),
			new PIDEquation(PID.Find(0x0C), "Engine RPM", "rpm", value => value(0x0C)),
			new PIDEquation(PID.Find(0x62), "Horsepower", "hp", value => torque(value) * value(0x0C) * 2 * Math.PI / 60 / WattsPerHorsepower),
			new PIDEquation(PID.Find(0x62), "Torque", "Nm", torque),
		};

		private readonly Func<Func<int, double>, double> compute;

		#endregion

		#region Initialization

		private PIDEquation(PID pid, string description, string units, Func<Func<int, double>, double> compute)
		{
			this.PID = pid;
			this.Description = description;
			this.DefaultUnit = new PIDUnit(units);
			this.compute = compute;
		}

		#endregion

		#region Public members

		/// <summary>
		/// The parameter whose responses give the value (for a quantity worked out from several, the one it is
		/// named after); null for a value that is not a parameter's.
		/// </summary>
		public PID PID { get; }

		/// <summary>
		/// What the value is.
		/// </summary>
		public string Description { get; }

		/// <summary>
		/// The units the value is worked out in (metric).
		/// </summary>
		public PIDUnit DefaultUnit { get; }

		/// <summary>
		/// The abbreviation of the value's units in the current unit system.
		/// </summary>
		public string UnitAbbreviation
		{
			get { return this.DefaultUnit.AbbreviationIn(PreferencesHelper.DisplayUnitSystem); }
		}

		/// <summary>
		/// The equation of a parameter's own value; one without a parameter for null.
		/// </summary>
		public static PIDEquation Of(PID pid)
		{
			return pid == null ? none : ofPids.GetOrAdd(pid, p => new PIDEquation(p, p.Name, p.Units, value => value(p.Number)));
		}

		/// <summary>
		/// The performance screen's quantity of that description ("Speed", "Engine RPM", "Horsepower" or "Torque");
		/// null for another.
		/// </summary>
		public static PIDEquation Named(string description)
		{
			return performance.FirstOrDefault(e => e.Description == description);
		}

		/// <summary>
		/// The parameter of the quantity a dashboard item shows; null when it shows none.
		/// </summary>
		internal static PID PIDForDashboardItem(DashboardItem item)
		{
			return item == null || item.Equation == null ? null : item.Equation.PID;
		}

		/// <summary>
		/// The value (in the default units) from the latest values of the parameters, by number; NaN while one of
		/// them has none.
		/// </summary>
		public double Compute(Func<int, double> value)
		{
			return this.compute == null ? double.NaN : this.compute(value);
		}

		#endregion

		#region Private methods

		private static double torque(Func<int, double> value)
		{
			return value(0x62) / 100 * value(0x63);
		}

		#endregion
	}

	/// <summary>
	/// The units of a value: their kind and abbreviation, and the units of the same kind in another unit system.
	/// </summary>
	public sealed class PIDUnit
	{
		internal PIDUnit(string abbreviation)
		{
			this.Abbreviation = abbreviation;
			this.UnitType = abbreviation == "km/h" ? UnitType.Speed : abbreviation == "km" ? UnitType.Length : abbreviation == "°C" ? UnitType.Temperature :
				abbreviation == "Nm" ? UnitType.Force : abbreviation == "V" ? UnitType.Voltage : abbreviation == "s" || abbreviation == "min" ? UnitType.Duration :
				abbreviation == "%" ? UnitType.Ratio : UnitType.None;
		}

		/// <summary>
		/// The kind of quantity.
		/// </summary>
		public UnitType UnitType { get; }

		/// <summary>
		/// The abbreviation, e.g. "km/h".
		/// </summary>
		public string Abbreviation { get; }

		/// <summary>
		/// A value in these units in the units of the unit system: standard units take the app's English units
		/// (<see cref="GenericPIDResponse.ToEnglishUnits"/>) and torques in lb-ft.
		/// </summary>
		public double ValueIn(double value, UnitSystem unitSystem)
		{
			string abbreviation = this.Abbreviation;
			return unitSystem == UnitSystem.Metric ? value : this.UnitType == UnitType.Force ? value * 0.7375621 :
				GenericPIDResponse.ToEnglishUnits(value, ref abbreviation);
		}

		/// <summary>
		/// The abbreviation of the units of the unit system.
		/// </summary>
		public string AbbreviationIn(UnitSystem unitSystem)
		{
			string abbreviation = this.Abbreviation;
			if (unitSystem != UnitSystem.Metric)
			{
				if (this.UnitType == UnitType.Force)
					return "lb-ft";
				GenericPIDResponse.ToEnglishUnits(0, ref abbreviation);
			}
			return abbreviation;
		}
	}
}
