using WelmeBex.Resources;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The names of the readiness standards, as the user picks among them.
	/// </summary>
	public static class ReadinessStandardStrings
	{
		#region Public properties

		/// <summary>
		/// One name per <see cref="ReadinessStandard"/> value, in the order of the values.
		/// </summary>
		public static string[] DisplayStrings
		{
			get
			{
				return new[]
				{
					Localizer.S("All Monitors Complete"),
					Localizer.S("One Incomplete Monitor Allowed"),
					Localizer.S("Two Incomplete Monitors Allowed")
				};
			}
		}

		#endregion
	}
}
