// Stand-in of iOS's UIKit.UISegmentedControl (host): a row of segments, one selected; a tap selects one and raises ValueChanged.
using System;

namespace UIKit
{
	/// <summary>
	/// A row of titled segments, one of which is selected.
	/// </summary>
	public class UISegmentedControl : UIControl
	{
		/// <summary>
		/// Creates the control with a segment per title, none selected.
		/// </summary>
		public UISegmentedControl(string[] titles)
		{
			Titles = titles;
			SelectedSegment = -1;
		}

		internal string[] Titles { get; private set; }

		/// <summary>
		/// The number of the selected segment (-1: none).
		/// </summary>
		public nint SelectedSegment { get; set; }

		/// <summary>
		/// Whether the segments are as wide as their titles.
		/// </summary>
		public bool ApportionsSegmentWidthsByContent { get; set; }

		/// <summary>
		/// Selects a segment as a tap would, and raises ValueChanged.
		/// </summary>
		internal void Select(nint segment)
		{
			SelectedSegment = segment;
			SendValueChanged();
		}
	}
}
