/*
 * Radial dial gauge item that builds its configuration and view on Inflate, clears them on
 * Deflate, and clamps readings into the configured range. Its configuration type is the one that
 * DashboardGaugesSmoothing gives both minor and major tick divisions. ViewSettings and View stay
 * null until Inflate runs.
 */
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    internal partial class RadialGaugeDashboardItem : DashboardItem
    {
        private RadialGaugeView gaugeView = null;
        private RadialGaugeConfiguration gaugeConfiguration = null;

        internal RadialGaugeView GaugeView => gaugeView;
        internal override DashboardItemType DashboardItemType => DashboardItemType.RadialGauge;
        internal override GaugeConfiguration ViewSettings => gaugeConfiguration;
        internal override GaugeView View => gaugeView;

        internal override void Inflate(PlatformContext context)
        {
            gaugeConfiguration = new RadialGaugeConfiguration();
            gaugeView = (RadialGaugeView)gaugeConfiguration.LoadView(context);
        }
        internal override void Deflate()
        {
            gaugeConfiguration = null;
            gaugeView = null;
        }
        internal override void SetValue(double value)
        {
            double minValue = ViewSettings.MinimumValue;
            double maxValue = ViewSettings.MaximumValue;
            double theValue = 0;
            // With minimum 20 and maximum 120, a reading of 130 becomes 120, 10 becomes 20, and 75
            // stays 75.
            if (value < minValue)
            {
                theValue = minValue;
            }
            else if (value > maxValue)
            {
                theValue = maxValue;
            }
            else
            {
                theValue = value;
            }
            View.CurrentValue = theValue;
        }

        internal override void Refresh()
        {
            View.Refresh();
        }

        internal override void ChangesMade(bool saveToFile)
        {
            base.ChangesMade(saveToFile);
            // The redraw follows the font-size update so that the new size is used.
            View.UpdateValueFontSize();
            Refresh();
        }
    }
}
