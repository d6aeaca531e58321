using System.Collections.Generic;
using System.Linq;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The dashboards that ship with the app (its Dashboards resources, by name).
	/// </summary>
	internal static class DefaultDashboardsManager
	{
		private const string ResourcePrefix = "WelmeBex.Dashboards.";

		/// <summary>
		/// A page of each dashboard that ships with the app, loaded anew.
		/// </summary>
		internal static IList<DashboardPage> DefaultDashboards
		{
			get
			{
				return typeof(DefaultDashboardsManager).Assembly.GetManifestResourceNames()
					.Where(name => name.StartsWith(ResourcePrefix))
					.OrderBy(name => name)
					.Select(name => DashboardPage.DashboardPageWithTripInformationAndVDK(name.Substring(ResourcePrefix.Length)))
					.ToList();
			}
		}
	}
}
