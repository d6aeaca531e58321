/*
 * Arc-style dashboard gauge that creates its configuration and view on Inflate, drops both on
 * Deflate, and clamps incoming readings to the configured range before passing them to the view.
 * ViewSettings and View return null until Inflate runs, so SetValue, Refresh and ChangesMade must
 * come after it.
 */
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    internal partial class ArcGaugeDashboardItem : DashboardItem
    {
        private ArcGaugeView gaugeView = null;
        private ArcGaugeConfiguration gaugeConfiguration = null;
        internal ArcGaugeView GaugeView => gaugeView;
        internal override DashboardItemType DashboardItemType => DashboardItemType.ArcGauge;
        internal override GaugeConfiguration ViewSettings => gaugeConfiguration;
        internal override GaugeView View => gaugeView;

        internal override void Inflate(PlatformContext context)
        {
            gaugeConfiguration = new ArcGaugeConfiguration();
            gaugeView = (ArcGaugeView)gaugeConfiguration.LoadView(context);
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
            // Readings outside the range are pinned to the nearer bound. With minimum 0 and
            // maximum 100, a reading of 120 shows as 100, -5 shows as 0, and 42 stays 42.
            if (value < minValue)
            {
                theValue = minValue;
            }
            else if (value > maxValue)
            {
                theValue = maxValue;
            } else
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
            // The font size is recomputed before the redraw so that the refresh uses the new size.
            View.UpdateValueFontSize();
            Refresh();
        }
    }
}
