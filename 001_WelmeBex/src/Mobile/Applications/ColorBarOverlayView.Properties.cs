using CoreGraphics;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The colour legend as the map view sets it up: range texts, the item's name and the path it
	/// colours.
	/// </summary>
	public sealed partial class ColorBarOverlayView
	{
		private string middleValueText;
		private PathOverlay plotPath;

		/// <summary>
		/// The legend in frame.
		/// </summary>
		public ColorBarOverlayView(CGRect frame) : base(frame)
		{
		}

		/// <summary>
		/// The text of the high end, e.g. "8000 rpm".
		/// </summary>
		public string MaximumValueText { get; set; }

		/// <summary>
		/// The text of the low end, e.g. "0 rpm".
		/// </summary>
		public string MinimumValueText { get; set; }

		/// <summary>
		/// The centred text: the plotted item's name (the label drawn).
		/// </summary>
		public string MiddleValueText
		{
			get { return this.middleValueText; }
			set { this.middleValueText = value; this.label = value; }
		}

		/// <summary>
		/// The path the legend explains; its range is the range drawn.
		/// </summary>
		public PathOverlay PlotPath
		{
			get { return this.plotPath; }
			set { this.plotPath = value; this.min = value.MinValue; this.max = value.MaxValue; }
		}

		/// <summary>
		/// The colour of the texts.
		/// </summary>
		public UIColor ForegroundColor { get; set; }

		/// <summary>
		/// The colour of the lines.
		/// </summary>
		public UIColor StrokeColor { get; set; }
	}
}
