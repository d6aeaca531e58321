using System.Globalization;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.Utilities
{
	/// <summary>
	/// Numbers as the app's files write them.
	/// </summary>
	public static class Formatting
	{
		/// <summary>
		/// The number in hex, upper case, padded to two digits at least (e.g. "0C").
		/// </summary>
		public static string ToPaddedHex(int value)
		{
			return value.ToString("X2", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The parameter's number in hex, padded to two digits.
		/// </summary>
		public static string ToPaddedHex(PID pid)
		{
			return ToPaddedHex(pid.Number);
		}
	}
}
