using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using UIKit;
using WelmeBex.OBD2;
using WelmeBex.Shared.SensorDashboard;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// What the performance screen's controller asks of its view: its frame, the gauges' values, the page shown, the
	/// connection's readiness, the lowest and highest values and the warning.
	/// </summary>
	partial class PerformanceMainView
	{
		#region Private fields

		private ConnectionStatus connectionReadyState;
		private UILabel minMaxLabel;

		#endregion

		#region Internal members

		/// <summary>
		/// The height of a line of the screen's messages.
		/// </summary>
		internal nfloat LabelHeight
		{
			get { return Fonts.MainFeaturePerformanceReconnect.LineHeight; }
		}

		/// <summary>
		/// The connection's readiness as the screen was last told of it.
		/// </summary>
		internal ConnectionStatus ConnectionReadyState
		{
			get { return this.connectionReadyState; }
		}

		/// <summary>
		/// The feature page shown beside the gauges: the quarter-mile panel, or the delta-speed panel's item.
		/// </summary>
		internal UIView ActivePage
		{
			get { return this.quarterMileMainView.Superview == this ? this.quarterMileMainView : (UIView)this.Subviews.OfType<DeltaSpeedDashboardItemView>().FirstOrDefault(); }
		}

		/// <summary>
		/// Whether the quarter-mile panel shows.
		/// </summary>
		internal bool IsActiveFeatureQuarterMile
		{
			get { return this.ActivePage is QuarterMileMainView; }
		}

		/// <summary>
		/// Whether the delta-speed panel shows.
		/// </summary>
		internal bool IsActiveFeatureSpeedDistance
		{
			get { return this.ActivePage is DeltaSpeedDashboardItemView; }
		}

		/// <summary>
		/// Whether a fuel-economy page shows: the screen has none.
		/// </summary>
		internal bool IsActiveFeatureMPG
		{
			get { return false; }
		}

		/// <summary>
		/// The gauge whose lowest and highest values are shown.
		/// </summary>
		internal DashboardItem ActiveDashboardItem { get; set; }

		/// <summary>
		/// The lowest value shown.
		/// </summary>
		internal PIDItem MinValue { get; set; }

		/// <summary>
		/// The highest value shown.
		/// </summary>
		internal PIDItem MaxValue { get; set; }

		/// <summary>
		/// Places the view in frame: the gauges take one half and the feature page the other (the left and right
		/// halves of a wide frame, the bottom and top halves of a tall one).
		/// </summary>
		internal void SetValidFrame(CGRect frame)
		{
			this.Frame = frame;
			CGRect dashboardFrame;
			CGRect nonDashboardFrame;
			this.calculateHalfPaneFrames(out dashboardFrame, out nonDashboardFrame);
			this.quarterMileMainView.Frame = nonDashboardFrame;
			foreach (DeltaSpeedDashboardItemView deltaSpeedMainView in this.Subviews.OfType<DeltaSpeedDashboardItemView>())
				deltaSpeedMainView.Frame = nonDashboardFrame;
			this.updateAllFrames(dashboardFrame, nonDashboardFrame);
			this.LayoutSubviews();
		}

		/// <summary>
		/// Shows the value on the gauge.
		/// </summary>
		internal void SetDrawValue(DashboardItem item, PIDItem value)
		{
			item.SetValue(value.Response);
			item.Refresh();
		}

		/// <summary>
		/// Takes the connection's readiness.
		/// </summary>
		internal void SetOverallConnectionReadiness(ConnectionStatus readiness)
		{
			this.connectionReadyState = readiness;
		}

		/// <summary>
		/// Shows the lowest and the highest value (each its text and what it is) above the gauges.
		/// </summary>
		internal void SetMinMaxGaugeValues(Tuple<string, string>[] texts)
		{
			if (this.minMaxLabel == null)
			{
				this.minMaxLabel = new UILabel(new CGRect(0, 0, this.Bounds.Width, this.LabelHeight)) { TextColor = Colors.White, TextAlignment = UITextAlignment.Center };
				this.AddSubview(this.minMaxLabel);
			}
			this.minMaxLabel.Text = texts[0].Item2 + " " + texts[0].Item1 + " - " + texts[1].Item1;
		}

		/// <summary>
		/// Forgets the lowest and highest values, and has the dials start their marks of them again.
		/// </summary>
		internal void ResetAllMinMaxGaugeIndicators()
		{
			this.MinValue = null;
			this.MaxValue = null;
			if (this.minMaxLabel != null)
				this.minMaxLabel.Text = string.Empty;
			foreach (RadialGaugeDashboardItem gauge in this.DashboardItems.OfType<RadialGaugeDashboardItem>())
				gauge.GaugeView.ResetMinMax();
		}

		/// <summary>
		/// Takes the contents button off the screen the view is shown on.
		/// </summary>
		internal void RemoveContentsButton()
		{
			IShowContentsButton screen = this.navigationController.TopViewController as IShowContentsButton;
			if (screen != null)
				screen.RemoveContentsButton();
		}

		/// <summary>
		/// Warns the user to time runs only where it is safe, over the screen the view is shown on and what that
		/// screen shows over it (such as the connection's messages); the warning offers not to show it again.
		/// </summary>
		internal void ShowWarningDialog()
		{
			UIViewController parent = this.navigationController.TopViewController;
			while (parent.PresentedViewController != null)
				parent = parent.PresentedViewController;
			new WarningDialog(Strings.StringKeys.PerformanceWarningMessage.LocalizedValue()).Show(parent);
		}

		/// <summary>
		/// The gauges of a page that show temperatures.
		/// </summary>
		internal static IList<DashboardItem> FindHeatGauges(UIView page)
		{
			return find<DashboardItem>(page).Where(i => i.Equation != null && i.Equation.DefaultUnit.UnitType == UnitType.Temperature).ToList();
		}

		/// <summary>
		/// The gauges of a page.
		/// </summary>
		internal static IList<DashboardItem> FindDashboardGauges(UIView page)
		{
			return find<DashboardItem>(page).ToList();
		}

		/// <summary>
		/// The quarter-mile panel of a page, with its times; null when it has none.
		/// </summary>
		internal static PerformanceFeatureTimerView FindQuarterMileResults(UIView page)
		{
			return find<QuarterMileMainView>(page).FirstOrDefault();
		}

		/// <summary>
		/// The delta-speed panel of a page, with its times; null when it has none.
		/// </summary>
		internal static PerformanceFeatureTimerView FindLagGauges(UIView page)
		{
			return find<DeltaSpeedView>(page).FirstOrDefault();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The view, if it is a T, and the Ts among its subviews, at any depth.
		/// </summary>
		private static IEnumerable<T> find<T>(UIView view) where T : UIView
		{
			if (view == null)
				yield break;
			if (view is T)
				yield return (T)view;
			foreach (UIView subview in view.Subviews)
			{
				foreach (T found in find<T>(subview))
					yield return found;
			}
		}

		#endregion
	}
}
