using System;
using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// The gauge as a panel of a dashboard page: its page's layout gives it the share of the page that its location
	/// names (its width along the page's long axis, its left and top as the place of its corner); the shared short
	/// side is the largest height of the page's panels. A cell is a hundredth of the page's long side.
	/// </summary>
	abstract partial class GaugeView : IDashboardItem
	{
		#region Private fields

		private float longAxisPixels;
		private float shorterDimensionPixels;

		#endregion

		#region The gauge of a dashboard

		/// <summary>
		/// The dashboard item whose view the gauge is.
		/// </summary>
		internal DashboardItem ParentDashboardItem { get; set; }

		/// <summary>
		/// Gives the gauge the style of a template (of its kind).
		/// </summary>
		internal SGaugeTemplate Template
		{
			set
			{
				if (this is DigitalGaugeView)
					((DigitalGaugeView)this).Configuration.Style = (SGaugeDigitalStyle)value.Style;
				else if (this is RadialGaugeView)
					((RadialGaugeView)this).Configuration.Style = (SGaugeRadialStyle)value.Style;
			}
		}

		/// <summary>
		/// Takes the value in and has the gauge drawn again.
		/// </summary>
		internal void Refresh()
		{
			Invalidate();
			SetNeedsDisplay();
		}

		/// <summary>
		/// Drops what the gauge drew before, so its next drawing takes the current sizes of its texts.
		/// </summary>
		internal void UpdateValueFontSize()
		{
			Deflate();
		}

		#endregion

		#region IDashboardItem

		public float ShortDimensionCells { get; set; }

		public float RequestedDimLongAxisCells { get; set; }

		public float RequestedDimLongAxisUnitPixels
		{
			get { return pageLongSide / 100; }
		}

		public float LongAxisPixels
		{
			get { return longAxisPixels; }
		}

		public float ShorterDiemensionPixels
		{
			get { return shorterDimensionPixels; }
		}

		public uint ZOrder { get; set; }

		public bool ShouldLayout
		{
			get { return true; }
		}

		public UIView View
		{
			get { return this; }
		}

		public void LongAxisResizing()
		{
			PanelLayoutLocation location = panelLayoutLocation ?? new PanelLayoutLocation();
			if (ShortDimensionCells == 0)
				ShortDimensionCells = location.HeightPercentage;
			float unit = RequestedDimLongAxisUnitPixels;
			float pageShortSide = Superview == null ? 0 : (float)Math.Min(Superview.Frame.Width, Superview.Frame.Height);
			longAxisPixels = RequestedDimLongAxisCells * unit * location.WidthPercentage / 100;
			shorterDimensionPixels = pageShortSide * ShortDimensionCells / 100;
			float along = RequestedDimLongAxisCells * unit * location.LeftPercentage / 100;
			float across = pageShortSide * location.TopPercentage / 100;
			bool transpose = Superview != null && Superview.Frame.Height > Superview.Frame.Width;
			Frame = transpose ? new CoreGraphics.CGRect(across, along, Frame.Width, Frame.Height) : new CoreGraphics.CGRect(along, across, Frame.Width, Frame.Height);
		}

		private float pageLongSide
		{
			get { return Superview == null ? 0 : (float)Math.Max(Superview.Frame.Width, Superview.Frame.Height); }
		}

		#endregion
	}
}
