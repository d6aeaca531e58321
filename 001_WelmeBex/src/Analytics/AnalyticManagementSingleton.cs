using WelmeBex.Resources;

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

		#region Public methods

		/// <summary>
		/// What the app's analytics collect, as HTML: the screens seen, the kind of each trouble code read with
		/// the maker and model of the vehicle, and how the app connects.
		/// </summary>
		public string GetRichTextHtml()
		{
			return "<h3>" + Localizer.S("Anonymous data the app collects") + "</h3><ul><li>" +
				Localizer.S("The screens you open") + "</li><li>" +
				Localizer.S("The type and severity of each trouble code read, with the vehicle's maker and model (no VIN)") + "</li><li>" +
				Localizer.S("How the app connects to the adapter") + "</li></ul>";
		}

		#endregion
	}
}
