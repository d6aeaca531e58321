/*
 * Holds a dashboard page's list of gauge items and persists it as an XML file in the user
 * documents folder. Load reads the file and rebuilds the items by type. It inflates each item and
 * applies its stored view data before resetting defaults from its logged item. Save writes a
 * header followed by one element per item. Both take DashboardItemsSyncLock around the list, and
 * Save also takes saveLock so only one write runs at a time. Setting DashboardGaugesSmoothing
 * pushes tick divisions to every gauge and then saves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.OBD2;
using UIKit;
using WelmeBex.Utilities;
using System.Linq;
using WelmeBex.Utilities.Sensors;

namespace WelmeBex.Mobile.Applications
{
    internal abstract partial class DashboardPageBase
    {
        /// <summary>
        /// Written into the file header; Load does not read it back.
        /// </summary>
        private static readonly int FileVersion = 1;

        /// <summary>
        /// Save and Load hold DashboardItemsSyncLock while they read or rebuild this list.
        /// </summary>
        public readonly List<DashboardItem> DashboardItems = new List<DashboardItem>();
        public readonly object DashboardItemsSyncLock = new object();

        private string fileName;
        protected bool isLoaded;
        private object saveLock = new object();

        protected bool alwaysUsePortraitOrientation;
        private UIColor backgroundColor;
        private object loadingSyncLock;

        internal DashboardPageBase(string fileName)
        {
            this.fileName = fileName;
            alwaysUsePortraitOrientation = false;
        }
        internal DashboardPageBase(string fileName, bool alwaysUsePortraitOrientation)
        {
            this.fileName = fileName;
            this.alwaysUsePortraitOrientation = alwaysUsePortraitOrientation;
        }

        internal string FileName => fileName;
        /// <summary>
        /// The path is the documents folder joined with the page's file name, so two pages with the
        /// same file name share one file.
        /// </summary>
        internal string FilePath => Path.Combine(FileSystemService.UserDocumentsFolderPath, FileName);
        public virtual UIColor BackgroundColor
        {
            get => backgroundColor;
            set => backgroundColor = value;
        }
        
        /// <summary>
        /// Yields one PID per item, in list order. Two items logging the same PID give it twice.
        /// </summary>
        internal PID[] RequiredPIDs
        {
            get
            {
                List<PID> requiredPIDs = new List<PID>();
                foreach (DashboardItem item in DashboardItems)
                {
                    requiredPIDs.Add(item.LoggableItem.PID);
                }
                return requiredPIDs.ToArray();
            }
        }
        internal SensorMeasuringDevice[] RequiredSensors
        {
            get
            {
                // Items whose logged item is not a SensorLoggableItem become null here and are
                // dropped by the condition. Sensors whose measuring device is not valid are
                // dropped too.
                IEnumerable<SensorLoggableItem> items = DashboardItems.Select(item => item.LoggableItem as SensorLoggableItem);
                Predicate<SensorLoggableItem> condition = (SensorLoggableItem sensor) => 
                { 
                    return sensor != null && sensor.MeasuringDevice.IsValid; 
                };
                SensorMeasuringDevice[] requiredSensors =
                    items
                    .Where(item => condition(item))
                    .Select(loggableItem => loggableItem.MeasuringDevice)
                    .ToArray();
                return requiredSensors;
            }
        }
        internal DashboardGaugeSmoothing DashboardGaugesSmoothing
        {
            set
            {
                // Radial gauges get both minor and major tick divisions, arc gauges take only the
                // minor value as their tick divisions, and other gauge types keep theirs. Each
                // item is then redrawn without saving. The page saves once, after raising
                // ResetToDefaultValues.
                DashboardGaugeSmoothing smoothing = value;
                foreach (DashboardItem item in DashboardItems)
                {
                    DashboardGaugeSmoothing dashboardSmoothing = smoothing;
                    RadialGaugeConfiguration gaugeConfigurationAsRadial = item.ViewSettings as RadialGaugeConfiguration;
                    if (gaugeConfigurationAsRadial != null)
                    {
                        gaugeConfigurationAsRadial.DefaultMinorTickDivisions = dashboardSmoothing.MinorTickDivisionsValue;
                        gaugeConfigurationAsRadial.DefaultRadialMajorTickDivisions = dashboardSmoothing.MajorTickDivisionsValue;
                    }
                    ArcGaugeConfiguration gaugeConfigurationAsArc = item.ViewSettings as ArcGaugeConfiguration;
                    if (gaugeConfigurationAsArc != null)
                    {
                        gaugeConfigurationAsArc.DefaultTickDivisions = dashboardSmoothing.MinorTickDivisionsValue;
                    }
                    item.ChangesMade(false);
                }
                ResetToDefaultValues?.Invoke(this, null);
                Save();
            }
        }

        internal void Delete()
        {
            // Deleting a file that does not exist does nothing, and the item list in memory is not
            // touched.
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }

        internal void Save()
        {
            Save(FilePath);
        }
        private void Save(string fileName)
        {
            // saveLock is taken before DashboardItemsSyncLock; code that needs both should take
            // them in this order.
            lock (saveLock)
            {
                try
                {
                    lock (DashboardItemsSyncLock)
                    {
                        XmlWriterSettings settings = new XmlWriterSettings();
                        // The file is written as UTF-16 (Encoding.Unicode).
                        settings.Encoding = System.Text.Encoding.Unicode;
                        XmlWriter writer;
                        using (writer = XmlWriter.Create(fileName, settings))
                        {
                            // The current culture is passed down to the item writers, and Load
                            // also reads back with the current culture.
                            toXml(writer, CultureInfo.CurrentCulture);
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        protected void Load()
        {
            Load(FilePath);
        }
        private void Load(string fileName)
        {
            // A missing file leaves the item list and isLoaded untouched.
            if (File.Exists(fileName))
            {
                try
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // Document type definitions are skipped and no resolver is set, so no external
                    // entities or schemas are fetched while parsing.
                    readerSettings.DtdProcessing = DtdProcessing.Ignore;
                    readerSettings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(fileName, readerSettings))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(reader);

                        lock (DashboardItemsSyncLock)
                        {
                            // fromXml runs under the list lock so that no other holder of
                            // DashboardItemsSyncLock sees a half-rebuilt list.
                            fromXml(doc, CultureInfo.CurrentCulture);
                        }
                    }
                    // Set only when parsing succeeded, so SaveAsync never overwrites an unreadable
                    // file.
                    isLoaded = true;
                }
                catch (Exception ex)
                {
                    
                }
            }
        }

        private void toXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartDocument();
            writer.WriteStartElement(XmlExtensions.DashboardTag);
            writer.WriteStartElement(XmlExtensions.FileInformationTag);

            // Items are copied to an array so the loop below works on a fixed snapshot.
            DashboardItem[] dashboardItems = DashboardItems.ToArray();

            writer.WriteStartElement(XmlExtensions.FileVersionTag);
            writer.WriteValue(FileVersion);
            writer.WriteEndElement();

            writer.WriteStartElement(XmlExtensions.ProductVersionTag);
            writer.WriteValue(AssemblyInformation.Assemblies[0].Version.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement(XmlExtensions.CreationDateTimeTag);
            // Only the date part of the current time is stored, formatted by the current culture.
            writer.WriteValue(DateTime.Now.Date.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement(XmlExtensions.CreatingSoftwareVersionTag);
            writer.WriteValue(AssemblyInformation.Assemblies[0].Version.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement(XmlExtensions.CreatingSoftwareCodenameTag);
            writer.WriteValue(AssemblyInformation.Assemblies[0].GetCodename());
            writer.WriteEndElement();

            // Closes only the header; each item is written after it as an element of the document
            // root.
            writer.WriteEndElement();

            // Each item gets a DashboardItemTag wrapper, inside which DashboardItem.ToXml writes
            // its four child elements.
            foreach (DashboardItem item in dashboardItems)
            {
                writer.WriteStartElement(XmlExtensions.DashboardItemTag);
                item.ToXml(writer, cultureInfo);
                writer.WriteEndElement();
            }
            // WriteEndDocument closes the root DashboardTag element that was left open above.
            writer.WriteEndDocument();
        }
        private void fromXml(XmlNode xmlNode, CultureInfo cultureInfo)
        {
            XmlNodeList xmlDashboardItemsList = xmlNode.SelectNodes(XmlExtensions.XPath_DashboardItemNode);

            // The list is cleared before parsing, so items missing from the file disappear from
            // the page.
            DashboardItems.Clear();
            foreach (XmlNode dashboardItemNode in xmlDashboardItemsList)
            {
                XmlNode loggableItemNode = dashboardItemNode.SelectSingleNode(XmlExtensions.XPath_LoggableItemNode);
                XmlNode locationNode = dashboardItemNode.SelectSingleNode(XmlExtensions.XPath_LocationNode);
                XmlNode dashboardItemTypeNode = dashboardItemNode.SelectSingleNode(XmlExtensions.XPath_DashboardItemTypeNode);
                XmlNode dataViewNode = dashboardItemNode.SelectSingleNode(XmlExtensions.XPath_DataViewNode);

                PanelLayoutLocation location = null;
                DashboardItemType? itemType = null;
                LoggableItem loggableItem = null;
                if (loggableItemNode != null) { loggableItem = LoggableItem.FromXml(loggableItemNode, cultureInfo); }
                if (locationNode != null) { location = LocationExtensions.FromString(locationNode.InnerText); }
                if (dashboardItemTypeNode != null) { itemType = DashboardItemTypeExtensions.FromString(dashboardItemTypeNode.InnerText); }

                // An item lacking any of its logged item, location or type elements is skipped.
                // The view data node may be missing, in which case it reaches FromXml as null.
                if (loggableItem != null && location != null && itemType != null)
                {
                    DashboardItem item = null;
                    switch (itemType)
                    {
                        case DashboardItemType.ArcGauge:
                            item = new ArcGaugeDashboardItem(loggableItem, location, this);
                            break;
                        case DashboardItemType.DigitalGauge:
                            item = new DigitalGaugeDashboardItem(loggableItem, location, this);
                            break;
                        case DashboardItemType.RadialGauge:
                            item = new RadialGaugeDashboardItem(loggableItem, location, this);
                            break;
                        default:
                            // Type values not matched here are reported through
                            // UnknownDashboardItemType, and the item is left out.
                            UnknownDashboardItemType(this, itemType.Value);
                            break;
                    }
                    if (item != null)
                    {
                        // View data is applied before defaults, and SetDefaultsFromLoggableItem
                        // then overwrites range and labels. This needs ViewSettings to exist, so
                        // the item is inflated first.
                        item.Inflate(Components.PlatformContext.SharedContext);
                        item.ViewSettings.FromXml(dataViewNode, cultureInfo);
                        DashboardItems.Add(item);
                        item.SetDefaultsFromLoggableItem();
                    }
                }
            }
        }
        /// <summary>
        /// Runs synchronously despite its name. It never saves before a load has succeeded, so an
        /// empty page cannot overwrite the stored file.
        /// </summary>
        internal void SaveAsync()
        {
            if (isLoaded)
            {
                Save();
            }
        }
    }
}
