/*
 * Holds the row and column counts of a graph grid and writes them to XML as a Layout element. The
 * values are stored as given, with no range check, and can be changed only through the write-only
 * setters.
 */
using System.Globalization;
using System.Xml;

namespace WelmeBex.Mobile.Applications.Logs
{
    partial class GraphLayout
    {
        int rows;
        int columns;

        internal GraphLayout(int rows, int columns)
        {
            this.rows = rows;
            this.columns = columns;
        }

        internal int Rows
        {
            set
            {
                rows = value;
            }
        }
        internal int Columns
        {
            set
            {
                columns = value;
            }
        }

        /// <summary>
        /// Integers are written with XML formatting, so cultureInfo is not used.
        /// </summary>
        internal void ToXml(XmlWriter writer, CultureInfo cultureInfo)
        {
            writer.WriteStartElement("Layout");

            writer.WriteStartElement("Rows");
            writer.WriteValue(rows);
            writer.WriteEndElement();

            writer.WriteStartElement("Columns");
            writer.WriteValue(columns);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }
}
