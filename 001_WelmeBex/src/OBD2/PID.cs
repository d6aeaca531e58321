using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A standard OBD-II parameter of services 01 (current data) and 02 (freeze frame): its number, its SAE J1979
	/// name and units, and the formula that turns its data bytes (A, B, ... after the service byte and the PID, and
	/// in service 02 after the frame number) into a value. The parameters that carry a state rather than a quantity
	/// (monitor status, fuel system status, OBD standard, fuel type, secondary air) are described in words.
	/// </summary>
	public sealed partial class PID
	{
		#region Private fields

		private static readonly string[] fuelSystemStates = { "Open loop (engine cold)", "Closed loop", "Open loop (load or deceleration)", "Open loop (system failure)", "Closed loop (feedback fault)" };
		private static readonly string[] secondaryAirStates = { "Upstream", "Downstream of catalytic converter", "Outside atmosphere or off", "Pump on for diagnosis" };
		private static readonly string[] obdStandards = { null, "OBD-II (CARB)", "OBD (EPA)", "OBD and OBD-II", "OBD-I", "Not OBD compliant", "EOBD", "EOBD and OBD-II", "EOBD and OBD", "EOBD, OBD and OBD-II", "JOBD", "JOBD and OBD-II", "JOBD and EOBD", "JOBD, EOBD and OBD-II" };
		private static readonly string[] fuelTypes = { "Not available", "Gasoline", "Methanol", "Ethanol", "Diesel", "LPG", "CNG", "Propane", "Electric", "Bifuel gasoline", "Bifuel methanol", "Bifuel ethanol", "Bifuel LPG", "Bifuel CNG", "Bifuel propane", "Bifuel electricity", "Bifuel electric and combustion", "Hybrid gasoline", "Hybrid ethanol", "Hybrid diesel", "Hybrid electric", "Hybrid electric and combustion", "Hybrid regenerative", "Bifuel diesel" };

		private static readonly PID[] standard =
		{
			new PID(0x01, "Monitor status since DTCs cleared", 4, d => ((d[0] & 0x80) != 0 ? "MIL on, " : "MIL off, ") + (d[0] & 0x7F).ToString(CultureInfo.CurrentCulture) + " DTCs"),
			new PID(0x03, "Fuel system status", 2, d => Flag(fuelSystemStates, d[0]) + (d[1] != 0 ? " / " + Flag(fuelSystemStates, d[1]) : string.Empty)),
			new PID(0x04, "Calculated engine load", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x05, "Engine coolant temperature", "°C", 1, 0, d => d[0] - 40),
			new PID(0x06, "Short term fuel trim (bank 1)", "%", 1, 1, Trim),
			new PID(0x07, "Long term fuel trim (bank 1)", "%", 1, 1, Trim),
			new PID(0x08, "Short term fuel trim (bank 2)", "%", 1, 1, Trim),
			new PID(0x09, "Long term fuel trim (bank 2)", "%", 1, 1, Trim),
			new PID(0x0A, "Fuel pressure", "kPa", 1, 0, d => 3 * d[0]),
			new PID(0x0B, "Intake manifold absolute pressure", "kPa", 1, 0, d => d[0]),
			new PID(0x0C, "Engine speed", "rpm", 2, 0, d => Word(d) / 4.0),
			new PID(0x0D, "Vehicle speed", "km/h", 1, 0, d => d[0]),
			new PID(0x0E, "Timing advance", "° before TDC", 1, 1, d => d[0] / 2.0 - 64),
			new PID(0x0F, "Intake air temperature", "°C", 1, 0, d => d[0] - 40),
			new PID(0x10, "Mass air flow rate", "g/s", 2, 2, d => Word(d) / 100.0),
			new PID(0x11, "Throttle position", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x12, "Commanded secondary air status", 1, d => Flag(secondaryAirStates, d[0])),
			new PID(0x1C, "OBD standards this vehicle conforms to", 1, d => State(obdStandards, d[0])),
			new PID(0x1F, "Run time since engine start", "s", 2, 0, Word),
			new PID(0x21, "Distance traveled with MIL on", "km", 2, 0, Word),
			new PID(0x22, "Fuel rail pressure (relative to manifold vacuum)", "kPa", 2, 1, d => Word(d) * 0.079),
			new PID(0x23, "Fuel rail gauge pressure", "kPa", 2, 0, d => Word(d) * 10),
			new PID(0x2C, "Commanded EGR", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x2D, "EGR error", "%", 1, 1, Trim),
			new PID(0x2E, "Commanded evaporative purge", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x2F, "Fuel tank level input", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x30, "Warm-ups since codes cleared", string.Empty, 1, 0, d => d[0]),
			new PID(0x31, "Distance traveled since codes cleared", "km", 2, 0, Word),
			new PID(0x32, "Evaporative system vapor pressure", "Pa", 2, 2, d => (short)Word(d) / 4.0),
			new PID(0x33, "Absolute barometric pressure", "kPa", 1, 0, d => d[0]),
			new PID(0x3C, "Catalyst temperature (bank 1, sensor 1)", "°C", 2, 1, d => Word(d) / 10.0 - 40),
			new PID(0x3D, "Catalyst temperature (bank 2, sensor 1)", "°C", 2, 1, d => Word(d) / 10.0 - 40),
			new PID(0x3E, "Catalyst temperature (bank 1, sensor 2)", "°C", 2, 1, d => Word(d) / 10.0 - 40),
			new PID(0x3F, "Catalyst temperature (bank 2, sensor 2)", "°C", 2, 1, d => Word(d) / 10.0 - 40),
			new PID(0x42, "Control module voltage", "V", 2, 2, d => Word(d) / 1000.0),
			new PID(0x43, "Absolute load value", "%", 2, 1, d => Word(d) * 100 / 255.0),
			new PID(0x44, "Commanded air-fuel equivalence ratio", string.Empty, 2, 3, d => Word(d) * 2 / 65536.0),
			new PID(0x45, "Relative throttle position", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x46, "Ambient air temperature", "°C", 1, 0, d => d[0] - 40),
			new PID(0x47, "Absolute throttle position B", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x48, "Absolute throttle position C", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x49, "Accelerator pedal position D", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x4A, "Accelerator pedal position E", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x4B, "Accelerator pedal position F", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x4C, "Commanded throttle actuator", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x4D, "Time run with MIL on", "min", 2, 0, Word),
			new PID(0x4E, "Time since trouble codes cleared", "min", 2, 0, Word),
			new PID(0x51, "Fuel type", 1, d => State(fuelTypes, d[0])),
			new PID(0x52, "Ethanol fuel percentage", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x53, "Absolute evaporative system vapor pressure", "kPa", 2, 3, d => Word(d) / 200.0),
			new PID(0x54, "Evaporative system vapor pressure (wide range)", "Pa", 2, 0, d => Word(d) - 32767),
			new PID(0x59, "Fuel rail absolute pressure", "kPa", 2, 0, d => Word(d) * 10),
			new PID(0x5A, "Relative accelerator pedal position", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x5B, "Hybrid battery pack remaining life", "%", 1, 1, d => d[0] * 100 / 255.0),
			new PID(0x5C, "Engine oil temperature", "°C", 1, 0, d => d[0] - 40),
			new PID(0x5D, "Fuel injection timing", "°", 2, 2, d => Word(d) / 128.0 - 210),
			new PID(0x5E, "Engine fuel rate", "L/h", 2, 2, d => Word(d) / 20.0),
			new PID(0x61, "Driver's demand engine percent torque", "%", 1, 0, d => d[0] - 125),
			new PID(0x62, "Actual engine percent torque", "%", 1, 0, d => d[0] - 125),
			new PID(0x63, "Engine reference torque", "Nm", 2, 0, Word),
		};

		private readonly Func<byte[], double> formula;
		private readonly Func<byte[], string> describe;

		#endregion

		#region Initialization

		private PID(int number, string name, string units, int byteCount, int decimals, Func<byte[], double> formula)
		{
			this.Number = number;
			this.Name = name;
			this.Units = units;
			this.ByteCount = byteCount;
			this.Decimals = decimals;
			this.formula = formula;
		}

		private PID(int number, string name, int byteCount, Func<byte[], string> describe)
			: this(number, name, string.Empty, byteCount, 0, null)
		{
			this.describe = describe;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The parameter's number within services 01 and 02.
		/// </summary>
		public int Number { get; }

		/// <summary>
		/// The parameter's SAE J1979 name.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// The units of the value (metric, as the vehicle gives it); empty for a count, a ratio or a state.
		/// </summary>
		public string Units { get; }

		#endregion

		#region Internal members

		/// <summary>
		/// How many data bytes the parameter has.
		/// </summary>
		internal int ByteCount { get; }

		/// <summary>
		/// How many decimals the value is shown with.
		/// </summary>
		internal int Decimals { get; }

		/// <summary>
		/// Whether the parameter is a quantity (<see cref="Decode"/>), rather than a state in words.
		/// </summary>
		internal bool IsNumeric
		{
			get
			{
				return this.formula != null;
			}
		}

		/// <summary>
		/// The standard parameter with that number; null when there is none (or it is a support bitmap).
		/// </summary>
		internal static PID Find(int number)
		{
			return standard.FirstOrDefault(p => p.Number == number);
		}

		/// <summary>
		/// The value of the parameter's data bytes (A first), with the SAE J1979 formula.
		/// </summary>
		internal double Decode(byte[] data)
		{
			return this.formula(data);
		}

		/// <summary>
		/// The parameter's data bytes as shown: the value with its units, or the state in words.
		/// </summary>
		internal string Describe(byte[] data)
		{
			return this.IsNumeric ? this.Format(this.Decode(data)) : this.describe(data);
		}

		/// <summary>
		/// A value of the parameter with its units, e.g. "820 rpm".
		/// </summary>
		internal string Format(double value)
		{
			string number = this.FormatNumber(value);
			return this.Units.Length == 0 ? number : number + " " + this.Units;
		}

		/// <summary>
		/// A value of the parameter without units, with the parameter's decimals.
		/// </summary>
		internal string FormatNumber(double value)
		{
			return value.ToString("F" + this.Decimals.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The parameter numbers that a support bitmap (PID 00, 20, 40, ...: four bytes) says the ECU supports:
		/// bit 7 of the first byte is the bitmap's PID + 1, bit 0 of the last one the next bitmap's PID.
		/// </summary>
		internal static IEnumerable<int> DecodeSupported(int bitmapPid, byte[] bitmap)
		{
			for (int bit = 0; bit < 32; bit++)
			{
				if ((bitmap[bit / 8] & (0x80 >> (bit % 8))) != 0)
					yield return bitmapPid + bit + 1;
			}
		}

		#endregion

		#region Formulas

		private static double Word(byte[] data)
		{
			return data[0] * 256 + data[1];
		}

		/// <summary>
		/// A fuel trim or an error in percent: 128 is 0 %, 0 is -100 %, 255 is +99.2 %.
		/// </summary>
		private static double Trim(byte[] data)
		{
			return (data[0] - 128) * 100 / 128.0;
		}

		private static string State(string[] states, int value)
		{
			return value < states.Length && states[value] != null ? states[value] : Hex(value);
		}

		private static string Hex(int value)
		{
			return "0x" + value.ToString("X2", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A state given by a single bit: bit 0 is the first state, bit 1 the second, ...
		/// </summary>
		private static string Flag(string[] states, int value)
		{
			for (int bit = 0; bit < states.Length; bit++)
			{
				if (value == 1 << bit)
					return states[bit];
			}
			return Hex(value);
		}

		#endregion
	}
}
