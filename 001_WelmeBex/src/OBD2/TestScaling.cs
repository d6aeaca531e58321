using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The units and scaling IDs of service 06 test results (SAE J1979, CAN format): how a 16-bit value becomes a
	/// value in units. An ID from 0x81 up is read as the signed form (no offset) of the ID 0x80 below it.
	/// </summary>
	internal static class TestScaling
	{
		#region Private fields

		/// <summary>
		/// Per unsigned ID: the value of one bit, the offset and the units ("" for a raw value).
		/// </summary>
		private static readonly Dictionary<int, (double Scale, double Offset, string Units)> scalings = new Dictionary<int, (double, double, string)>
		{
			{ 0x01, (1, 0, "") }, { 0x02, (0.1, 0, "") }, { 0x03, (0.01, 0, "") }, { 0x04, (0.001, 0, "") },
			{ 0x05, (0.0000305, 0, "") }, { 0x06, (0.000305, 0, "") }, { 0x07, (0.25, 0, "rpm") }, { 0x08, (0.01, 0, "km/h") },
			{ 0x09, (1, 0, "km/h") }, { 0x0A, (0.000122, 0, "V") }, { 0x0B, (0.001, 0, "V") }, { 0x0C, (0.01, 0, "V") },
			{ 0x0D, (0.00390625, 0, "mA") }, { 0x0E, (0.001, 0, "A") }, { 0x0F, (0.01, 0, "A") }, { 0x10, (1, 0, "ms") },
			{ 0x11, (100, 0, "ms") }, { 0x12, (1, 0, "s") }, { 0x13, (1, 0, "mOhm") }, { 0x14, (1, 0, "Ohm") },
			{ 0x15, (1, 0, "kOhm") }, { 0x16, (0.1, -40, "°C") }, { 0x17, (0.01, 0, "kPa") }, { 0x18, (0.0117, 0, "kPa") },
			{ 0x19, (0.079, 0, "kPa") }, { 0x1A, (1, 0, "kPa") }, { 0x1B, (10, 0, "kPa") }, { 0x1C, (0.01, 0, "°") },
			{ 0x1D, (0.5, 0, "°") }, { 0x1E, (0.0000305, 0, "lambda") }, { 0x1F, (0.05, 0, "A/F") }, { 0x20, (0.0039062, 0, "") },
			{ 0x21, (1, 0, "mHz") }, { 0x22, (1, 0, "Hz") }, { 0x23, (1, 0, "kHz") }, { 0x24, (1, 0, "counts") },
			{ 0x25, (1, 0, "km") }, { 0x26, (0.1, 0, "mV/ms") }, { 0x27, (0.01, 0, "g/s") }, { 0x28, (1, 0, "g/s") },
			{ 0x29, (0.25, 0, "Pa/s") }, { 0x2A, (0.001, 0, "kg/h") }, { 0x2B, (1, 0, "switches") }, { 0x2C, (0.01, 0, "g/cyl") },
			{ 0x2D, (0.01, 0, "mg/stroke") }, { 0x2E, (1, 0, "") }, { 0x2F, (0.01, 0, "%") }, { 0x30, (0.001526, 0, "%") },
			{ 0x31, (0.001, 0, "L") }, { 0x32, (0.0007747, 0, "mm") }, { 0x33, (0.00024414, 0, "lambda") }, { 0x34, (1, 0, "min") },
			{ 0x35, (10, 0, "ms") }, { 0x36, (0.01, 0, "g") }, { 0x37, (0.1, 0, "g") }, { 0x38, (1, 0, "g") },
		};

		#endregion

		#region Internal methods

		/// <summary>
		/// The 16-bit value of a test in its units, and the units (null: the app does not know the ID, and the value
		/// is the raw count).
		/// </summary>
		internal static double Decode(int unitAndScalingId, int raw, out string units)
		{
			(double Scale, double Offset, string Units) scaling;
			if (!scalings.TryGetValue(unitAndScalingId & 0x7F, out scaling))
			{
				units = null;
				return raw;
			}
			units = scaling.Units;
			bool signed = (unitAndScalingId & 0x80) != 0;
			return (signed ? (short)raw : raw) * scaling.Scale + (signed ? 0 : scaling.Offset);
		}

		#endregion
	}
}
