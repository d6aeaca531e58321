using System;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A value of a quantity (<see cref="Equation"/>).
	/// </summary>
	public sealed class PIDItem
	{
		/// <summary>
		/// The value of the quantity.
		/// </summary>
		public PIDItem(PIDEquation equation, double response)
		{
			this.Equation = equation;
			this.Response = response;
		}

		/// <summary>
		/// The quantity.
		/// </summary>
		public PIDEquation Equation { get; }

		/// <summary>
		/// The value.
		/// </summary>
		public double Response { get; }

		/// <summary>
		/// The value, taken to be in the quantity's default units, in the current unit system's units, with their
		/// abbreviation; null (no value) for a value that is not a number.
		/// </summary>
		public Tuple<PIDItem, string> GetPIDItemValueInCurrentUnits()
		{
			UnitSystem unitSystem = PreferencesHelper.DisplayUnitSystem;
			PIDItem value = double.IsNaN(this.Response) ? null : new PIDItem(this.Equation, this.Equation.DefaultUnit.ValueIn(this.Response, unitSystem));
			return Tuple.Create(value, this.Equation.DefaultUnit.AbbreviationIn(unitSystem));
		}
	}
}
