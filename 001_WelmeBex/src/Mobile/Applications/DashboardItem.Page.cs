using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The gauge as its page hands it on: the kinds of gauges made from a page's file, and who its long presses and
	/// edit mode go to.
	/// </summary>
	internal abstract partial class DashboardItem
	{
		/// <summary>
		/// Who is told when the page's edit mode changes.
		/// </summary>
		internal IEditModeListener EditModeListener { get; set; }

		/// <summary>
		/// A gauge of the kind on a page (not inflated yet).
		/// </summary>
		internal static DashboardItem Create(DashboardItemType itemType, LoggableItem loggableItem, PanelLayoutLocation location, DashboardPageBase parent)
		{
			switch (itemType)
			{
				case DashboardItemType.ArcGauge:
					return new ArcGaugeDashboardItem(loggableItem, location, parent);
				case DashboardItemType.DigitalGauge:
					return new DigitalGaugeDashboardItem(loggableItem, location, parent);
				default:
					return new RadialGaugeDashboardItem(loggableItem, location, parent);
			}
		}

		/// <summary>
		/// Has the gauge's view tell the listener of its long presses (the view knows its gauge).
		/// </summary>
		internal void SetOnLongClickListener(IOnLongClickListener listener)
		{
			View.ParentDashboardItem = this;
			View.SetOnLongClickListener(listener);
		}

		/// <summary>
		/// Turns the view's edit mode on or off.
		/// </summary>
		internal void SetEnabledInEditMode(bool enabled)
		{
			View.EditModeEnabled = enabled;
		}
	}

	internal partial class RadialGaugeDashboardItem
	{
		/// <summary>
		/// A dial gauge of the item at the location of the page (not inflated yet).
		/// </summary>
		internal RadialGaugeDashboardItem(LoggableItem loggableItem, PanelLayoutLocation location, DashboardPageBase parent) : base(loggableItem, location, parent)
		{
		}

		internal override bool DoDrawingActivities()
		{
			return gaugeView.DoDrawingActivities();
		}
	}

	internal partial class DigitalGaugeDashboardItem
	{
		/// <summary>
		/// A digital gauge of the item at the location of the page (not inflated yet).
		/// </summary>
		internal DigitalGaugeDashboardItem(LoggableItem loggableItem, PanelLayoutLocation location, DashboardPageBase parent) : base(loggableItem, location, parent)
		{
		}

		internal override bool DoDrawingActivities()
		{
			return gaugeView.DoDrawingActivities();
		}
	}

	internal partial class ArcGaugeDashboardItem
	{
		/// <summary>
		/// An arc gauge of the item at the location of the page (not inflated yet).
		/// </summary>
		internal ArcGaugeDashboardItem(LoggableItem loggableItem, PanelLayoutLocation location, DashboardPageBase parent) : base(loggableItem, location, parent)
		{
		}

		internal override bool DoDrawingActivities()
		{
			return gaugeView.DoDrawingActivities();
		}
	}
}
