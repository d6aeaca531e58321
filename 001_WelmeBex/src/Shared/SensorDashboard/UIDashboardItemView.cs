using CoreGraphics;
using UIKit;

namespace WelmeBex.Shared.SensorDashboard
{
	/// <summary>
	/// The view a dashboard item shows its content in.
	/// </summary>
	internal class UIDashboardItemView : UIView
	{
		/// <summary>
		/// The content view in frame.
		/// </summary>
		internal UIDashboardItemView(CGRect frame)
			: base(frame)
		{
		}
	}
}
