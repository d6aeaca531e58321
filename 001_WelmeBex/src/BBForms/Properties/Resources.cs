using WelmeBex.Resources;

namespace BBForms.Properties
{
	/// <summary>
	/// Texts of the gauges, in the language of the user interface. Each text is looked up under its
	/// property's name.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// Caption of a gauge's lowest value.
		/// </summary>
		internal static string GGEMinimum
		{
			get { return Localizer.Get(nameof(GGEMinimum)); }
		}

		/// <summary>
		/// Caption of a gauge's highest value.
		/// </summary>
		internal static string GGEMaximum
		{
			get { return Localizer.Get(nameof(GGEMaximum)); }
		}
	}
}
