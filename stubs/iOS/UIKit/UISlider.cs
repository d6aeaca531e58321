// Stand-in of iOS's UIKit.UISlider (host): a slider between a minimum and a maximum; the host sets its value as a drag would.
using System;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A slider whose value stays between its minimum and maximum.
	/// </summary>
	public class UISlider : UIControl
	{
		float value;

		/// <summary>
		/// Creates a slider from 0 to 1.
		/// </summary>
		public UISlider()
		{
			MaxValue = 1;
		}

		/// <summary>
		/// The lowest value.
		/// </summary>
		public float MinValue { get; set; }

		/// <summary>
		/// The highest value.
		/// </summary>
		public float MaxValue { get; set; }

		/// <summary>
		/// The value, kept between MinValue and MaxValue.
		/// </summary>
		public float Value
		{
			get { return value; }
			set { this.value = Math.Min(Math.Max(value, MinValue), MaxValue); }
		}

		/// <summary>
		/// Whether ValueChanged is raised during a drag or only at its end.
		/// </summary>
		public bool Continuous { get; set; } = true;

		/// <summary>
		/// Moves the slider to the value as a drag would, and raises ValueChanged.
		/// </summary>
		internal void Slide(float newValue)
		{
			Value = newValue;
			SendValueChanged();
		}
	}
}
