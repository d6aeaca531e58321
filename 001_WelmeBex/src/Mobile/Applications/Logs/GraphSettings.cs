/*
 * Graph display settings that can be saved as a standalone XML file or written into another XML
 * document. Save writes a root element with a fixed file version, the application version, the UTC
 * save time and the layout; ToXml writes only the layout inside a GraphSettings element. The
 * display flags and axis position are kept in fields, but neither writer includes them. Both
 * writers need a layout, which in this class only the one-argument constructor sets.
 */
using System;
using System.Text;
using System.Xml;
using System.Globalization;
using System.IO;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications.Logs
{
    partial class GraphSettings
    {
        static readonly string FileVersion = "{58C2DBB9-5C6E-4E96-B55F-2CBA92A3B39D}";
        /// <summary>
        /// Extension used for saved configuration files, without a leading dot.
        /// </summary>
        internal static readonly string FileExtension = "dorsariographconfiguration";


        GraphLayout layout;
        bool showAxisLines;
        bool showLegend;
        bool showXAxisLabels;
        bool showYAxisLabels;
        YAxisPosition yAxisPosition;

        internal GraphSettings(GraphLayout layout)
        {
            this.layout = layout;
        }

        internal GraphSettings()
        {
        }

        internal GraphLayout Layout
        {
            get
            {
                return layout;
            }
            private set
            {
                layout = value;
            }
        }
        internal bool ShowAxisLines
        {
            set
            {
                showAxisLines = value;
            }
        }
        internal bool ShowLegend
        {
            set
            {
                showLegend = value;
            }
        }
        internal bool ShowXAxisLabels
        {
            set
            {
                showXAxisLabels = value;
            }
        }
        internal bool ShowYAxisLabels
        {
            set
            {
                showYAxisLabels = value;
            }
        }
        internal YAxisPosition YAxisPosition
        {
            set
            {
                yAxisPosition = value;
            }
        }

        internal void Save(string fileName)
        {
            // A fixed English culture keeps the saved time format the same whatever the device
            // language.
            CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture("en");
            DateTime dateTime = DateTime.UtcNow;

            // FileMode.Create replaces any existing file. The writer is disposed first, flushing
            // into the still-open stream, and CloseOutput false leaves closing to the stream's own
            // using.
            using (FileStream settingsFileStream = new FileStream(fileName, FileMode.Create))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.CloseOutput = false;
                settings.NewLineChars = "\r\n";
                settings.Encoding = System.Text.Encoding.UTF8;
                using (XmlWriter writer = XmlTextWriter.Create(settingsFileStream, settings))
                {
                    // false writes standalone="no" in the XML declaration.
                    writer.WriteStartDocument(false);

                    writer.WriteStartElement("DorsaRioGraphConfiguration");

                    writer.WriteStartElement("FileVersion");
                    writer.WriteValue(FileVersion);
                    writer.WriteEndElement();

                    writer.WriteStartElement("ApplicationVersion");
                    writer.WriteValue(SApplication.GetApplicationVersionString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("DateTimeSaved");
                    writer.WriteValue(dateTime.ToString(cultureInfo));
                    writer.WriteEndElement();

                    layout.ToXml(writer, cultureInfo);
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// For embedding in a larger document; the caller owns the writer and the surrounding
        /// elements.
        /// </summary>
        internal void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartElement("GraphSettings");

            layout.ToXml(writer, cultureInfo);

            writer.WriteEndElement();
        }
    }
}
