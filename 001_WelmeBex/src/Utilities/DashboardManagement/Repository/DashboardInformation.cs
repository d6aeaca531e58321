using WelmeBex.Mobile.Applications;

namespace WelmeBex.Utilities.DashboardManagement.Repository
{
	/// <summary>
	/// What the dashboard records keep of a dashboard: its record's id, its name and the file its gauges are kept in.
	/// A dashboard page is its own information (<see cref="DashboardPageBase"/>).
	/// </summary>
	internal class DashboardInformation
	{
		/// <summary>
		/// The id of the dashboard's record (0: not recorded).
		/// </summary>
		internal int DashboardId { get; set; }

		/// <summary>
		/// The dashboard's name.
		/// </summary>
		internal virtual string Name { get; set; }

		/// <summary>
		/// The name of the dashboard's file in the user's documents.
		/// </summary>
		internal virtual string Filename { get; set; }

		/// <summary>
		/// The page that shows the dashboard.
		/// </summary>
		internal virtual DashboardPage Page
		{
			get { return null; }
		}

		/// <summary>
		/// The dashboard's name (a copy's file is named after it).
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}
	}
}
