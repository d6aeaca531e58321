/*
 * Abstract base for one gauge on a dashboard page, tying a logged item and a layout location to a
 * gauge configuration and view that subclasses supply. The page constructs an item and calls
 * Inflate to create the view objects. After that the item can serialise itself with ToXml and copy
 * range, labels and critical values from its logged item into the view settings. The parent page
 * supplies the background colour that decides the needle colour.
 */
using System;
using System.Globalization;
using System.Xml;
using WelmeBex.Utilities;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.Mobile.Applications
{
    internal abstract partial class DashboardItem
    {
        /// <summary>
        /// Owning page. Its BackgroundColor is read when the gauge is configured, so this must not
        /// be null by then.
        /// </summary>
        protected DashboardPageBase parent;
        private LoggableItem loggableItem;
        private PanelLayoutLocation location;

        private static readonly string LoggableItemName = "LoggableItem";
        private static readonly string LocationName = "Location";
        private static readonly string DashboardItemTypeName = "DashboardItemType";
        private static readonly string ViewDataName = "ViewData";
        private static readonly string UnknownDashboardItemTypeError = "The dashboard item of type {0} is an unknown type.";

        internal abstract DashboardItemType DashboardItemType { get; }
        internal LoggableItem LoggableItem
        {
            get => loggableItem;
            set => loggableItem = value;
        }
        internal PanelLayoutLocation Location
        {
            get => location;
            private set => location = value;
        }
        internal abstract GaugeConfiguration ViewSettings { get; }
        internal abstract GaugeView View { get; }

        internal DashboardItem(LoggableItem loggableItem, PanelLayoutLocation location, DashboardPageBase parent)
        {
            this.loggableItem    = loggableItem;
            this.location        = location;
            this.parent          = parent;
        }

        internal void SetDefaultsFromLoggableItem()
        {
            configureGaugeFromLoggableItem();
        }

        internal abstract void SetValue(double value);

        /// <summary>
        /// Writes four sibling elements into whatever element the caller has open: the logged item,
        /// the location and type as text, then the view settings. ViewSettings must exist, so the
        /// item has to be inflated first.
        /// </summary>
        internal void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartElement(LoggableItemName);
            loggableItem.ToXml(writer, cultureInfo);
            writer.WriteEndElement();

            writer.WriteStartElement(LocationName);
            writer.WriteValue(location.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement(DashboardItemTypeName);
            writer.WriteValue(DashboardItemType.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement(ViewDataName);
            ViewSettings.ToXml(writer, cultureInfo);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Handle any platform-specific drawing that needs to be completed.
        /// Returns false if drawing does not succeed and must be retried.
        /// </summary>
        internal abstract bool DoDrawingActivities();
        internal abstract void Refresh();
        internal virtual void ChangesMade(bool saveToFile) {}
        internal abstract void Inflate(PlatformContext context);
        internal abstract void Deflate();

        internal void ReconfigureUnitSystem()
        {
            // Unit system has already been reconfigured in the LoggableItem by the settings app
            //  so reset the gauge values use the new units.
            configureGaugeFromLoggableItem();
        }

        /// <summary>
        /// A missing min/max on the logged item is filled with defaults first, so the range read
        /// next comes from the item. The critical values go into a two-element array, with low at
        /// index 0 and high at index 1.
        /// </summary>
        protected void configureGaugeFromLoggableItem()
        {
            if (!loggableItem.HasMinMax)
            {
                loggableItem.SetDefaultMinMaxValues();
            }
            double minValue = loggableItem.MinValid;
            double maxValue = loggableItem.MaxValid;
            double vernierValue = loggableItem.VernierValue;
            double[] criticalValues = new Double[2];
            criticalValues[0] = loggableItem.CriticalValueLow;
            criticalValues[1] = loggableItem.CriticalValueHigh;

            ViewSettings.Title1 = loggableItem.Name;
            ViewSettings.Title2 = loggableItem.Units;
            ViewSettings.MinimumValue = minValue;
            ViewSettings.MaximumValue = maxValue;
            // The needle takes the inverse of the page background colour so that it stands out
            // against it.
            ViewSettings.NeedleColor = ColorExtensions.Inversed(parent.BackgroundColor);
            ViewSettings.CriticalValues = criticalValues;
            ViewSettings.VernierValue = vernierValue;
        }
    }
}
