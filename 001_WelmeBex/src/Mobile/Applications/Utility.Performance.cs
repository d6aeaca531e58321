using System.Globalization;

namespace WelmeBex.Mobile.Applications
{
	public static partial class Utility
	{
		/// <summary>
		/// Kilometres in a mile.
		/// </summary>
		private const double KilometresPerMile = 1.609344;

		/// <summary>
		/// The number a text holds in the current culture, e.g. "60"; 0 when it holds none.
		/// </summary>
		public static double Convert(string text)
		{
			double value;
			return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : 0;
		}

		/// <summary>
		/// A speed in km/h in miles per hour.
		/// </summary>
		public static double KPHtoMPH(this double kph)
		{
			return kph / KilometresPerMile;
		}

		/// <summary>
		/// A speed in miles per hour in km/h.
		/// </summary>
		public static double MPHtoKPH(this double mph)
		{
			return mph * KilometresPerMile;
		}
	}
}
