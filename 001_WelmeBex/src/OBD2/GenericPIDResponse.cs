using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WelmeBex.Resources;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The value of one PID as the vehicle gave it (service 01, or a freeze frame of service 02), decoded with
	/// the formulas of SAE J1979 for the standard PIDs.
	/// </summary>
	public sealed class GenericPIDResponse
	{
		#region Constants

		/// <summary>
		/// The standard PIDs the app decodes: name, unit, number format and formula of the data bytes.
		/// </summary>
		private static readonly Dictionary<int, Formula> formulas = new Dictionary<int, Formula>
		{
			{ 0x04, new Formula("Calculated engine load", "%", "0.0", 1, d => d[0] * 100.0 / 255) },
			{ 0x05, new Formula("Engine coolant temperature", "°C", "0", 1, d => d[0] - 40) },
			{ 0x06, new Formula("Short term fuel trim bank 1", "%", "0.0", 1, d => (d[0] - 128) * 100.0 / 128) },
			{ 0x07, new Formula("Long term fuel trim bank 1", "%", "0.0", 1, d => (d[0] - 128) * 100.0 / 128) },
			{ 0x08, new Formula("Short term fuel trim bank 2", "%", "0.0", 1, d => (d[0] - 128) * 100.0 / 128) },
			{ 0x09, new Formula("Long term fuel trim bank 2", "%", "0.0", 1, d => (d[0] - 128) * 100.0 / 128) },
			{ 0x0A, new Formula("Fuel pressure", "kPa", "0", 1, d => d[0] * 3) },
			{ 0x0B, new Formula("Intake manifold absolute pressure", "kPa", "0", 1, d => d[0]) },
			{ 0x0C, new Formula("Engine speed", "rpm", "0", 2, d => (d[0] * 256 + d[1]) / 4.0) },
			{ 0x0D, new Formula("Vehicle speed", "km/h", "0", 1, d => d[0]) },
			{ 0x0E, new Formula("Timing advance", "°", "0.0", 1, d => d[0] / 2.0 - 64) },
			{ 0x0F, new Formula("Intake air temperature", "°C", "0", 1, d => d[0] - 40) },
			{ 0x10, new Formula("Mass air flow rate", "g/s", "0.00", 2, d => (d[0] * 256 + d[1]) / 100.0) },
			{ 0x11, new Formula("Throttle position", "%", "0.0", 1, d => d[0] * 100.0 / 255) },
			{ 0x1F, new Formula("Run time since engine start", "s", "0", 2, d => d[0] * 256 + d[1]) },
			{ 0x21, new Formula("Distance traveled with MIL on", "km", "0", 2, d => d[0] * 256 + d[1]) },
			{ 0x2F, new Formula("Fuel tank level", "%", "0.0", 1, d => d[0] * 100.0 / 255) },
			{ 0x30, new Formula("Warm-ups since codes cleared", string.Empty, "0", 1, d => d[0]) },
			{ 0x31, new Formula("Distance traveled since codes cleared", "km", "0", 2, d => d[0] * 256 + d[1]) },
			{ 0x33, new Formula("Absolute barometric pressure", "kPa", "0", 1, d => d[0]) },
			{ 0x42, new Formula("Control module voltage", "V", "0.000", 2, d => (d[0] * 256 + d[1]) / 1000.0) },
			{ 0x46, new Formula("Ambient air temperature", "°C", "0", 1, d => d[0] - 40) },
		};

		/// <summary>
		/// The fuel system states of PID 03 (one bit each, SAE J1979).
		/// </summary>
		private static readonly string[] fuelSystemStates =
		{
			"Open loop (engine cold)", "Closed loop", "Open loop (load or deceleration)", "Open loop (system fault)", "Closed loop (sensor fault)"
		};

		#endregion

		#region Initialization

		private GenericPIDResponse(int pid, string description, string value)
		{
			this.Pid = pid;
			this.Description = description;
			this.Value = value;
		}

		/// <summary>
		/// The response of a PID and its data bytes (after the PID, and the frame number in service 02), with
		/// the value in metric units, or in English units (°F, mph, psi, lb/min, miles). A PID the app does not
		/// decode shows its data bytes in hex. Null when the data is too short for the formula.
		/// </summary>
		internal static GenericPIDResponse FromData(int pid, byte[] data, bool englishUnits)
		{
			string name;
			string value;
			Formula formula;
			if (pid == 0x03)
			{
				name = "Fuel system status";
				value = data.Length == 0 ? null : string.Join(", ", fuelSystemStates.Where((state, bit) => (data[0] & (1 << bit)) != 0).Select(state => Localizer.S(state)));
			}
			else if (formulas.TryGetValue(pid, out formula))
			{
				name = formula.Name;
				double? number = Decode(pid, data);
				string unit = formula.Unit;
				if (number.HasValue && englishUnits)
					number = ToEnglishUnits(number.Value, ref unit);
				value = number.HasValue ? (number.Value.ToString(formula.Format, CultureInfo.CurrentCulture) + (unit.Length > 0 ? " " + unit : string.Empty)) : null;
			}
			else
			{
				name = string.Format(CultureInfo.InvariantCulture, "PID {0:X2}", pid);
				value = BitConverter.ToString(data).Replace('-', ' ');
			}
			return value == null ? null : new GenericPIDResponse(pid, Localizer.S(name), value);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The PID number.
		/// </summary>
		public int Pid { get; }

		/// <summary>
		/// What the PID gives (e.g. "Engine speed").
		/// </summary>
		public string Description { get; }

		/// <summary>
		/// The value with its unit (e.g. "1728 rpm").
		/// </summary>
		public string Value { get; }

		#endregion

		#region Internal methods

		/// <summary>
		/// The value of a standard PID in metric units by the SAE J1979 formula; null for a PID the app does
		/// not decode, or data too short for it.
		/// </summary>
		internal static double? Decode(int pid, byte[] data)
		{
			Formula formula;
			if (!formulas.TryGetValue(pid, out formula) || data.Length < formula.ByteCount)
				return null;
			return formula.Compute(data);
		}

		#endregion

		#region Private methods

		private static double ToEnglishUnits(double value, ref string unit)
		{
			switch (unit)
			{
				case "°C":
					unit = "°F";
					return value * 9 / 5 + 32;
				case "km/h":
					unit = "mph";
					return value / 1.609344;
				case "km":
					unit = "mi";
					return value / 1.609344;
				case "kPa":
					unit = "psi";
					return value * 0.1450377;
				case "g/s":
					unit = "lb/min";
					return value * 0.1322774;
				default:
					return value;
			}
		}

		#endregion

		#region Formula

		/// <summary>
		/// How a standard PID is decoded: its name and unit, the number format of its value and the formula of
		/// its data bytes (A, B).
		/// </summary>
		private sealed class Formula
		{
			internal Formula(string name, string unit, string format, int byteCount, Func<byte[], double> compute)
			{
				this.ByteCount = byteCount;
				this.Name = name;
				this.Unit = unit;
				this.Format = format;
				this.Compute = compute;
			}

			internal string Name { get; }

			internal string Unit { get; }

			internal string Format { get; }

			internal Func<byte[], double> Compute { get; }

			/// <summary>
			/// The number of data bytes the formula reads (A, or A and B).
			/// </summary>
			internal int ByteCount { get; }
		}

		#endregion
	}
}
