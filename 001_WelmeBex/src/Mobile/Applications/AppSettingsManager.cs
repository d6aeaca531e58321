namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The settings of the app's session.
	/// </summary>
	internal class AppSettingsManager
	{
		private static readonly AppSettingsManager current = new AppSettingsManager();

		/// <summary>
		/// The app's settings.
		/// </summary>
		internal static AppSettingsManager Current
		{
			get { return current; }
		}

		/// <summary>
		/// The name of the gauge template last loaded or saved in a gauge designer.
		/// </summary>
		internal string GaugeActiveUserTemplateName { get; set; }

		/// <summary>
		/// The log of the files the performance results make.
		/// </summary>
		internal WelmeBex.Utilities.ApplicationDataEventManager PerformanceResultsEvents { get; } = new WelmeBex.Utilities.ApplicationDataEventManager();
	}
}
