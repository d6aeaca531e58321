/*
 * Holds the settings that CircularFillGenerator reads to draw a gauge: the value range, format,
 * font scale and color, the arc's start and end angles, and the arc colors, stroke width and
 * radii. Every property is a plain field accessor with no checks.
 */
using System;
using UIKit;

namespace WatchExtension.Drawing
{
	public class FillSettings
	{
		/// <summary>
		/// The range that the current value is mapped across; the two must differ, because the
		/// generator divides by their difference.
		/// </summary>
		double _minValue;
		double _maxValue;

		/// <summary>
		/// Passed to double.ToString to produce the text drawn in the middle.
		/// </summary>
		string _valueFormatString;
		string _valueUnit;
		nfloat _valuePosition;
		/// <summary>
		/// Divided by the generator's scale divisor to get the starting font size, which the
		/// generator may then shrink further.
		/// </summary>
		nfloat _valueFontScale;
		UIColor _valueColor;

		/// <summary>
		/// The value arc starts at AngleStart and reaches AngleEnd only when the value equals
		/// MaxValue.
		/// </summary>
		double _angleEnd;
		double _angleStart;

		UIColor _fillColor;
		UIColor _fillBackgroundColor;
		/// <summary>
		/// Used as the stroke width for both arcs.
		/// </summary>
		nfloat _fillBorderWidth;
		UIColor _fillBorderColor;
		/// <summary>
		/// Radii for the background arc (inner) and the value arc (outer); twice their difference
		/// caps the width of the value text.
		/// </summary>
		float _fillInnerPosition;
		float _fillOuterPosition;

		#region Value
		public double MinValue {
			get {
				return _minValue;
			}
			set {
				_minValue = value;
			}
		}

		public double MaxValue {
			get {
				return _maxValue;
			}
			set {
				_maxValue = value;
			}
		}

		public string ValueFormatString {
			get {
				return _valueFormatString;
			}
			set {
				_valueFormatString = value;
			}
		}

		public string ValueUnit {
			set {
				_valueUnit = value;
			}
		}

		public nfloat ValuePosition {
			set {
				_valuePosition = value;
			}
		}

		public nfloat ValueFontScale {
			get {
				return _valueFontScale;
			}
			set {
				_valueFontScale = value;
			}
		}

		public UIColor ValueColor {
			get {
				return _valueColor;
			}
			set {
				_valueColor = value;
			}
		}
		#endregion

		#region Angles
		public double AngleEnd {
			get {
				return _angleEnd;
			}
			set {
				_angleEnd = value;
			}
		}

		public double AngleStart {
			get {
				return _angleStart;
			}
			set {
				_angleStart = value;
			}
		}

		#endregion

		#region Fill
		public UIColor FillColor {
			get {
				return _fillColor;
			}
			set {
				_fillColor = value;
			}
		}

		public UIColor FillBackgroundColor {
			get {
				return _fillBackgroundColor;
			}
			set {
				_fillBackgroundColor = value;
			}
		}

		public nfloat FillBorderWidth {
			get {
				return _fillBorderWidth;
			}
			set {
				_fillBorderWidth = value;
			}
		}

		public UIColor FillBorderColor {
			get {
				return _fillBorderColor;
			}
			set {
				_fillBorderColor = value;
			}
		}

		public float FillInnerPosition {
			get {
				return _fillInnerPosition;
			}
			set {
				_fillInnerPosition = value;
			}
		}

		public float FillOuterPosition {
			get {
				return _fillOuterPosition;
			}
			set {
				_fillOuterPosition = value;
			}
		}
		#endregion
	}
}
