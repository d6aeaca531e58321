using UIKit;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The app's look (colours and sizes of the home screen) and the choices made while it runs.
	/// </summary>
	internal sealed class ApplicationData
	{
		#region Private fields

		private static readonly ApplicationData instance = new ApplicationData();

		#endregion

		#region Internal properties

		/// <summary>
		/// The app's data.
		/// </summary>
		internal static ApplicationData Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Background of the buttons in the bottom toolbar.
		/// </summary>
		internal UIColor BottomToolBarButtonColor { get; } = UIColor.LightGray;

		/// <summary>
		/// Colour of the lines between the home screen's tiles.
		/// </summary>
		internal UIColor GridLinesColor { get; } = UIColor.Gray;

		/// <summary>
		/// Background of the tiles' labels.
		/// </summary>
		internal UIColor LabelBackgroundColor { get; } = UIColor.White;

		/// <summary>
		/// Font size of the tiles' labels.
		/// </summary>
		internal float LabelFont { get; } = 14;

		/// <summary>
		/// How the user chose to reach the adapter.
		/// </summary>
		internal ScanToolCommunicationsMethod PluggableCommunicationMethod { get; set; }

		/// <summary>
		/// The emissions readiness rule the monitor status is judged by.
		/// </summary>
		internal ReadinessStandard ReadinessStandard { get; set; } = ReadinessStandard.OneIncompleteMonitorAllowed;

		#endregion
	}
}
