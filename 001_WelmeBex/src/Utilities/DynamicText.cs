using WelmeBex.Resources;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Titles of common buttons, in the language of the user interface. Each text is looked up
	/// under its property's name.
	/// </summary>
	public static class DynamicText
	{
		#region Public properties

		/// <summary>
		/// Title of a button that finishes a choice.
		/// </summary>
		public static string Done
		{
			get { return Localizer.Get(nameof(Done)); }
		}

		/// <summary>
		/// Title of a button that cancels.
		/// </summary>
		public static string Cancel
		{
			get { return Localizer.Get(nameof(Cancel)); }
		}

		#endregion
	}
}
