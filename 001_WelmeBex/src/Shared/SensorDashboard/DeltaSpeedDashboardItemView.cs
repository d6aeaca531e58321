using CoreGraphics;
using UIKit;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.Shared.SensorDashboard
{
	/// <summary>
	/// The delta-speed panel as an item of the performance screen: in the panel's frame, a content view
	/// (<see cref="UIDashboardItemView"/>) holding the panel; both follow the item's size.
	/// </summary>
	internal sealed class DeltaSpeedDashboardItemView : UIView
	{
		private readonly UIDashboardItemView contentView;
		private readonly DeltaSpeedView panel;

		/// <summary>
		/// The item of the panel, where the panel is.
		/// </summary>
		internal DeltaSpeedDashboardItemView(DeltaSpeedView panel)
			: base(panel.Frame)
		{
			this.panel = panel;
			this.contentView = new UIDashboardItemView(this.Bounds);
			panel.Frame = this.Bounds;
			this.contentView.AddSubview(panel);
			this.AddSubview(this.contentView);
		}

		/// <summary>
		/// The item's frame; the content view and the panel take its size.
		/// </summary>
		public override CGRect Frame
		{
			set
			{
				base.Frame = value;
				if (this.contentView == null)
					return;
				this.contentView.Frame = this.Bounds;
				this.panel.Frame = this.Bounds;
			}
		}
	}
}
