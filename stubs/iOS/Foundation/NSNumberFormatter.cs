// Stand-in of iOS's Foundation.NSNumberFormatter (host): writes numbers as text, in a locale's conventions.
using System;
using System.Globalization;

namespace Foundation
{
	/// <summary>
	/// How a number formatter writes numbers.
	/// </summary>
	public enum NSNumberFormatterStyle
	{
		None,
		Decimal,
		Currency
	}

	/// <summary>
	/// Writes numbers as text in the conventions of its locale (the current culture when none is set).
	/// </summary>
	public class NSNumberFormatter : NSObject
	{
		/// <summary>
		/// How numbers are written.
		/// </summary>
		public NSNumberFormatterStyle NumberStyle { get; set; }

		/// <summary>
		/// Whose conventions (and currency) are used.
		/// </summary>
		public NSLocale Locale { get; set; }

		/// <summary>
		/// The number as text.
		/// </summary>
		public string StringFromNumber(NSNumber number)
		{
			CultureInfo culture = Locale == null ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(Locale.LocaleIdentifier.Replace('_', '-'));
			decimal value = Convert.ToDecimal(number.Value, CultureInfo.InvariantCulture);
			switch (NumberStyle)
			{
				case NSNumberFormatterStyle.Currency:
					return value.ToString("C", culture);
				case NSNumberFormatterStyle.Decimal:
					return value.ToString("N", culture);
				default:
					return value.ToString("0", culture);
			}
		}
	}
}
