/*
 * Digital readout gauge item: Inflate builds its configuration and view, Deflate drops them, and
 * SetValue clamps each reading to the configured range before showing it. The page loader creates
 * it for the DigitalGauge type and treats it as a DashboardItem. ViewSettings and View stay null
 * until Inflate runs.
 */
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    internal partial class DigitalGaugeDashboardItem : WelmeBex.Shared.SensorDashboard.AcceleratedForegroundTextDashboardItem
    {
        private DigitalGaugeView gaugeView = null;
        private DigitalGaugeConfiguration gaugeConfiguration = null;

        internal override DashboardItemType DashboardItemType => DashboardItemType.DigitalGauge;
        internal override GaugeConfiguration ViewSettings => gaugeConfiguration;
        internal override GaugeView View => gaugeView;

        internal override void Inflate(PlatformContext context)
        {
            gaugeConfiguration = new DigitalGaugeConfiguration();
            gaugeView = (DigitalGaugeView)gaugeConfiguration.LoadView(context);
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
            // With minimum 0 and maximum 8000, a reading of 9000 shows 8000, -10 shows 0, and 3500
            // is shown as is.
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
            // The base class handles its own part of the change first; then the font size is
            // recomputed and the view redrawn.
            base.ChangesMade(saveToFile);
            View.UpdateValueFontSize();
            Refresh();
        }
    }
}
