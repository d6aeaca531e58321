namespace WelmeBex.OBD2
{
	/// <summary>
	/// A reason the app cannot read the vehicle's parameters, with the help page that explains it.
	/// </summary>
	public sealed class PidCommunicationError
	{
		#region Initialization

		private PidCommunicationError(string explanationUrl)
		{
			this.ExplanationUrl = explanationUrl;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The scan tool is not connected: the connection diagnostic page.
		/// </summary>
		public static PidCommunicationError NotCurrentlyConnected { get; } = new PidCommunicationError(WelmeBex.Mobile.Applications.HelpView.FileLocations.ConnectionDiagnosticVideoUnsupported);

		/// <summary>
		/// The vehicle gives no valid answer to the parameters asked: the page on getting the supported parameters.
		/// </summary>
		public static PidCommunicationError NoValidPidResponse { get; } = new PidCommunicationError(WelmeBex.Mobile.Applications.HelpView.FileLocations.GetSupportedPidsVideoUnsupported);

		/// <summary>
		/// The help page that explains the reason.
		/// </summary>
		public string ExplanationUrl { get; }

		#endregion
	}
}
