namespace WelmeBex.Utilities
{
	/// <summary>
	/// The app's help pages.
	/// </summary>
	public static partial class Global
	{
		#region Private fields

		private static readonly HelpAssets helpAssets = new HelpAssets();

		#endregion

		#region Public properties

		/// <summary>
		/// Finds the help pages shipped with the app.
		/// </summary>
		public static HelpAssets HelpAssets
		{
			get
			{
				return helpAssets;
			}
		}

		#endregion
	}
}
