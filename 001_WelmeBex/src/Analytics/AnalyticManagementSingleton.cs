namespace WelmeBex.Analytics
{
	/// <summary>
	/// The app's analytics: created once, it configures the analytics service (Firebase) for the app.
	/// </summary>
	public sealed class AnalyticManagementSingleton
	{
		#region Initialization

		private AnalyticManagementSingleton()
		{
			Firebase.Core.App.Configure();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The app's analytics, created (and the service configured) on first use.
		/// </summary>
		public static AnalyticManagementSingleton Instance { get; } = new AnalyticManagementSingleton();

		#endregion
	}
}
