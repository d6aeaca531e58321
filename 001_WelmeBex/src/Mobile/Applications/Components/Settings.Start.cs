namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The app's settings as the scan tool screens reach them.
	/// </summary>
	partial class Settings
	{
		#region Private fields

		private static readonly Settings instance = new Settings();

		#endregion

		#region Internal properties

		/// <summary>
		/// The app's settings.
		/// </summary>
		internal static Settings Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// The app's scan tool.
		/// </summary>
		internal WelmeBex.OBD2.ScanTool ScanTool
		{
			get
			{
				return WelmeBex.OBD2.ScanTool.Instance;
			}
		}

		#endregion
	}
}
