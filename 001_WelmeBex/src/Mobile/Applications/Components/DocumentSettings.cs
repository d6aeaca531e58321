namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The settings of the app's current work: the adapter link the user picked for it.
	/// </summary>
	internal sealed class DocumentSettings
	{
		private static readonly DocumentSettings instance = new DocumentSettings();

		private DocumentSettings()
		{
			this.ConnectionInfo = new OBD2InterfaceConnectionInformation();
		}

		/// <summary>
		/// The app's settings.
		/// </summary>
		internal static DocumentSettings Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// The adapter link the user picked; a new, empty one when none is picked.
		/// </summary>
		internal OBD2InterfaceConnectionInformation ConnectionInfo { get; set; }
	}
}
