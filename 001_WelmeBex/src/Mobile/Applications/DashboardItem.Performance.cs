using System;
using System.Drawing;
using CoreGraphics;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.OBD2;
using WelmeBex.Shared.SensorDashboard;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The gauge as the performance screen shows it: a view of its own, which its gauge's view fills, placed from a
	/// frame kept in landscape terms; it shows the quantity its caption names (<see cref="PIDEquation.Named"/>) on a
	/// dial of the given properties, with the value worked out from the latest values of the live polling.
	/// </summary>
	internal abstract partial class DashboardItem : UIView
	{
		#region Private fields

		private readonly DialDashboardProperties properties;
		private readonly UnitSystem unitSystem;
		private PIDItem cachedValue;

		#endregion

		#region Initialization

		/// <summary>
		/// A gauge (inflated) in frame, on a dial of the properties, its units those of the unit system.
		/// </summary>
		protected DashboardItem(CGRect frame, DialDashboardProperties properties, UnitSystem unitSystem)
			: base(frame)
		{
			this.properties = properties;
			this.unitSystem = unitSystem;
			this.Inflate(PlatformContext.SharedContext);
			this.ViewSettings.MinimumValue = properties.Range.Start.Value;
			this.ViewSettings.MaximumValue = properties.Range.End.Value;
			this.ViewSettings.NumDecimals = (NumberOfDecimals)properties.LabelPrecision;
			this.View.Frame = this.Bounds;
			this.AddSubview(this.View);
		}

		#endregion

		#region Internal members

		/// <summary>
		/// The quantity the gauge shows; null when its caption names none.
		/// </summary>
		internal PIDEquation Equation { get; private set; }

		/// <summary>
		/// The parameter of the quantity (<see cref="PIDEquation.PIDForDashboardItem"/>).
		/// </summary>
		internal PID PID
		{
			get { return PIDEquation.PIDForDashboardItem(this); }
		}

		/// <summary>
		/// Whether the gauge shows a parameter's quantity.
		/// </summary>
		internal bool RequiresPID
		{
			get { return this.PID != null; }
		}

		/// <summary>
		/// The gauge's frame in landscape terms (the screen turns it in portrait).
		/// </summary>
		internal CGRect OriginalFrame { get; set; }

		/// <summary>
		/// The factors the gauge is flipped by along x and y; (0, 0) flips nothing.
		/// </summary>
		internal PointF Flip { get; set; }

		/// <summary>
		/// The angle (degrees) the gauge is tilted by, up (positive) or down.
		/// </summary>
		internal float Tilt { get; set; }

		/// <summary>
		/// The caption: the name of the quantity the gauge shows, written on it with its units.
		/// </summary>
		internal string Caption
		{
			get { return this.ViewSettings.Title1; }
			set
			{
				this.Equation = PIDEquation.Named(value);
				this.ViewSettings.Title1 = value;
				this.ViewSettings.Title2 = this.Equation == null ? string.Empty : this.Equation.DefaultUnit.AbbreviationIn(this.unitSystem);
			}
		}

		/// <summary>
		/// Whether the dial marks its band of optimal values (as its critical values).
		/// </summary>
		internal bool ShowRangeBand
		{
			get { return this.ViewSettings.CriticalValues != null; }
			set { this.ViewSettings.CriticalValues = value ? new[] { this.properties.OptimalMin, this.properties.OptimalMax } : null; }
		}

		/// <summary>
		/// How the gauge smooths its values.
		/// </summary>
		internal DashboardGaugeSmoothing Smoothing
		{
			set { this.View.Smoothing = value; }
		}

		/// <summary>
		/// The gauge's frame; its gauge's view takes its size.
		/// </summary>
		public override CGRect Frame
		{
			set
			{
				base.Frame = value;
				if (this.View != null)
					this.View.Frame = new CGRect(CGPoint.Empty, value.Size);
			}
		}

		/// <summary>
		/// Works the value of the quantity out from the latest values of the parameters (by number; NaN for none);
		/// no value while one is missing.
		/// </summary>
		internal void UpdateCachedValue(Func<int, double> latestValue)
		{
			double value = this.Equation == null ? double.NaN : this.Equation.Compute(latestValue);
			this.cachedValue = double.IsNaN(value) ? null : new PIDItem(this.Equation, value);
		}

		/// <summary>
		/// The value last worked out, in the current unit system's units, with their abbreviation; null when there is
		/// none.
		/// </summary>
		internal Tuple<PIDItem, string> GetPIDItemValueInCurrentUnits()
		{
			return this.cachedValue == null ? Tuple.Create<PIDItem, string>(null, null) : this.cachedValue.GetPIDItemValueInCurrentUnits();
		}

		/// <summary>
		/// Forgets the value and puts the gauge back to the start of its scale.
		/// </summary>
		internal void OnReset()
		{
			this.cachedValue = null;
			this.SetValue(this.ViewSettings.MinimumValue);
			this.Refresh();
		}

		#endregion
	}

	internal partial class RadialGaugeDashboardItem
	{
		/// <summary>
		/// A dial up to the maximum (in the current unit system's units) in frame, of the properties.
		/// </summary>
		internal RadialGaugeDashboardItem(CGRect frame, DialDashboardProperties properties, int maximum)
			: this(frame, properties, false)
		{
			this.ViewSettings.MaximumValue = maximum;
		}

		/// <summary>
		/// A dial in frame of the properties (in the current unit system's units), marking its band of optimal values
		/// or not.
		/// </summary>
		internal RadialGaugeDashboardItem(CGRect frame, DialDashboardProperties properties, bool showRangeBand)
			: base(frame, properties, PreferencesHelper.DisplayUnitSystem)
		{
			this.gaugeConfiguration.DefaultRadialMajorTickDivisions = properties.LabelDivisions;
			this.ShowRangeBand = showRangeBand;
		}
	}

	internal partial class ArcGaugeDashboardItem
	{
		/// <summary>
		/// An arc in frame of the properties (in the current unit system's units), marking its band of optimal values
		/// or not.
		/// </summary>
		internal ArcGaugeDashboardItem(CGRect frame, DialDashboardProperties properties, bool showRangeBand)
			: this(frame, properties, PreferencesHelper.DisplayUnitSystem)
		{
			this.ShowRangeBand = showRangeBand;
		}

		/// <summary>
		/// An arc in frame of the properties, in the units of the unit system.
		/// </summary>
		internal ArcGaugeDashboardItem(CGRect frame, DialDashboardProperties properties, UnitSystem unitSystem)
			: base(frame, properties, unitSystem)
		{
			this.gaugeConfiguration.DefaultTickDivisions = properties.LabelDivisions;
		}
	}
}
