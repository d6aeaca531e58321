using System;
using System.Globalization;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Reads a gauge's location back from a dashboard file.
	/// </summary>
	internal static class LocationExtensions
	{
		/// <summary>
		/// The location written by <see cref="PanelLayoutLocation.ToString"/>.
		/// </summary>
		internal static PanelLayoutLocation FromString(string text)
		{
			string[] parts = text.Split(';');
			Func<int, float> percentage = i => float.Parse(parts[i], CultureInfo.InvariantCulture);
			return new PanelLayoutLocation(percentage(0), percentage(1), percentage(2), percentage(3), bool.Parse(parts[4]));
		}
	}

	/// <summary>
	/// Reads a gauge's kind back from a dashboard file.
	/// </summary>
	internal static class DashboardItemTypeExtensions
	{
		/// <summary>
		/// The kind written by its name (e.g. "RadialGauge").
		/// </summary>
		internal static DashboardItemType FromString(string text)
		{
			return (DashboardItemType)Enum.Parse(typeof(DashboardItemType), text);
		}
	}
}
