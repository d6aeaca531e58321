namespace WelmeBex.Shared.Localization
{
	/// <summary>
	/// Keys of texts that are translated with <see cref="LocalizationExtensions.Translate"/>. Each
	/// key is the text's English wording, so an untranslated key still reads well.
	/// </summary>
	public static class LanguageKeys
	{
		#region Public constants

		/// <summary>
		/// Title of a button that closes a message.
		/// </summary>
		public const string OK = "OK";

		/// <summary>
		/// Title of the message of an error.
		/// </summary>
		public const string Error = "Error";

		/// <summary>
		/// Title of the button that stops the sending of anonymous statistics.
		/// </summary>
		public const string Opt_Out = "Opt Out";

		/// <summary>
		/// Title of the button that shows the debug log.
		/// </summary>
		public const string Show_Debug_Log = "Show Debug Log";

		/// <summary>
		/// Title of the button that shows further information.
		/// </summary>
		public const string Other_Information = "Other Information";

		/// <summary>
		/// Title of the button that sends a bug report or a request for an enhancement.
		/// </summary>
		public const string ReportBugOrRequestEnhancement = "Report a Bug or Request an Enhancement";

		/// <summary>
		/// Title of the screen that shows the anonymous statistics the app collects.
		/// </summary>
		public const string OBD_Fusion_Anonymous_Statistics = "OBD Fusion Anonymous Statistics";

		/// <summary>
		/// Message that a shared file was uploaded to Dropbox.
		/// </summary>
		public const string Data_Has_Been_Uploaded_To_Dropbox = "Data has been uploaded to Dropbox";

		/// <summary>
		/// Message that the upload of a shared file to Dropbox failed.
		/// </summary>
		public const string There_Was_An_Error_Uploading_Data_To_Dropbox = "There was an error uploading data to Dropbox";

		/// <summary>
		/// Note shown over the share sheet when data is exported.
		/// </summary>
		public const string If_You_Are_Using_This_Data = "If you are using this data";

		/// <summary>
		/// Title of a button that turns a note off.
		/// </summary>
		public const string Do_Not_Show_Again = "Do not show again";

		#endregion
	}
}
