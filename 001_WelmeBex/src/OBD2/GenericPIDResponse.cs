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
			PID standard = PID.Find(pid);
			if (standard == null)
				return new GenericPIDResponse(pid, string.Format(CultureInfo.InvariantCulture, "PID {0:X2}", pid), BitConverter.ToString(data).Replace('-', ' '));
			if (data.Length < standard.ByteCount)
				return null;
			string value = standard.Describe(data);
			if (standard.IsNumeric && englishUnits)
			{
				string unit = standard.Units;
				double number = ToEnglishUnits(standard.Decode(data), ref unit);
				value = standard.FormatNumber(number) + (unit.Length > 0 ? " " + unit : string.Empty);
			}
			return new GenericPIDResponse(pid, Localizer.S(standard.Name), value);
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
			PID standard = PID.Find(pid);
			if (standard == null || !standard.IsNumeric || data.Length < standard.ByteCount)
				return null;
			return standard.Decode(data);
		}

		/// <summary>
		/// A value in the metric unit given in the app's English unit, the unit set to it; other units as they are.
		/// </summary>
		internal static double ToEnglishUnits(double value, ref string unit)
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
	}
}
