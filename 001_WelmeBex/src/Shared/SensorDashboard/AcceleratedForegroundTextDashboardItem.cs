using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Utilities;

namespace WelmeBex.Shared.SensorDashboard
{
	/// <summary>
	/// A dashboard item that shows its value as text (a digital gauge), drawn larger by its threshold as a screen
	/// lays it out.
	/// </summary>
	internal abstract class AcceleratedForegroundTextDashboardItem : DashboardItem
	{
		/// <summary>
		/// An item of the loggable item at the location of the page.
		/// </summary>
		protected AcceleratedForegroundTextDashboardItem(LoggableItem loggableItem, PanelLayoutLocation location, DashboardPageBase parent)
			: base(loggableItem, location, parent)
		{
		}

		/// <summary>
		/// The factor the item's text is drawn larger by (1: its own size).
		/// </summary>
		internal float Threshold { get; set; } = 1;
	}
}
