using System;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// The configuration of a dashboard's gauge: what the gauge shows, and the view it makes.
	/// </summary>
	abstract partial class GaugeConfiguration
	{
		/// <summary>
		/// The item whose values the gauge shows (chosen in the gauge editors).
		/// </summary>
		internal LoggableItem LoggableItem { get; set; }

		/// <summary>
		/// The colour of the needle.
		/// </summary>
		internal UIColor NeedleColor { get; set; }

		/// <summary>
		/// The values below and above which the value is critical.
		/// </summary>
		internal double[] CriticalValues { get; set; }

		/// <summary>
		/// The step of the fine scale.
		/// </summary>
		internal double VernierValue { get; set; }

		/// <summary>
		/// Makes the gauge's view (of the configuration's kind), at the whole of its page until its item places it.
		/// </summary>
		internal GaugeView LoadView(PlatformContext context)
		{
			PanelLayoutLocation location = new PanelLayoutLocation();
			if (this is RadialGaugeConfiguration)
				return new RadialGaugeView(context, (RadialGaugeConfiguration)this, location);
			if (this is DigitalGaugeConfiguration)
				return new DigitalGaugeView(context, (DigitalGaugeConfiguration)this, location);
			return new ArcGaugeView(context, (ArcGaugeConfiguration)this, location);
		}
	}

	/// <summary>
	/// The decimals of a gauge configuration as the gauge editor lists them.
	/// </summary>
	static class GaugeConfigurationDecimals
	{
		extension(GaugeConfiguration configuration)
		{
			/// <summary>
			/// 1 to 4 for 0 to 3 decimals; 0, "Automatic", keeps none of its own (0 decimals, while the dial's value
			/// text takes its decimals from its range).
			/// </summary>
			internal int NumberOfDecimals
			{
				get { return (int)configuration.NumDecimals + 1; }
				set { configuration.NumDecimals = (global::WelmeBex.Mobile.Applications.Gauges.NumberOfDecimals)Math.Max(0, value - 1); }
			}
		}
	}
}
