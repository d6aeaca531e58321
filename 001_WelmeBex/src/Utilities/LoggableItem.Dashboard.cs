using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using WelmeBex.OBD2;
using WelmeBex.Utilities.Sensors;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The item as a dashboard gauge shows it: the range its gauge spans and how it is kept in a dashboard file.
	/// </summary>
	public partial class LoggableItem
	{
		#region Private fields

		private double minValid;
		private double maxValid;

		#endregion

		#region Public properties

		/// <summary>
		/// The parameter the item reads; null for an item that is no parameter.
		/// </summary>
		public virtual PID PID
		{
			get { return null; }
		}

		/// <summary>
		/// Whether the gauge's range has been set (<see cref="MinValid"/>, <see cref="MaxValid"/>).
		/// </summary>
		public bool HasMinMax { get; private set; }

		/// <summary>
		/// The lowest value of the gauge's range.
		/// </summary>
		public double MinValid
		{
			get { return this.minValid; }
			set
			{
				this.minValid = value;
				this.HasMinMax = true;
			}
		}

		/// <summary>
		/// The highest value of the gauge's range.
		/// </summary>
		public double MaxValid
		{
			get { return this.maxValid; }
			set
			{
				this.maxValid = value;
				this.HasMinMax = true;
			}
		}

		/// <summary>
		/// The step a gauge's fine scale shows.
		/// </summary>
		public double VernierValue { get; set; }

		/// <summary>
		/// The value below which the item is critical.
		/// </summary>
		public double CriticalValueLow { get; set; }

		/// <summary>
		/// The value above which the item is critical.
		/// </summary>
		public double CriticalValueHigh { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Sets the gauge's range to the item's own: for a parameter, what its formula gives for the lowest and highest
		/// raw data; else the item's <see cref="Min"/> and <see cref="Max"/>.
		/// </summary>
		public void SetDefaultMinMaxValues()
		{
			PID pid = this.PID;
			if (pid != null && pid.IsNumeric && pid.ByteCount > 0)
			{
				double low = pid.Decode(new byte[pid.ByteCount]);
				double high = pid.Decode(Enumerable.Repeat((byte)0xFF, pid.ByteCount).ToArray());
				this.MinValid = Math.Min(low, high);
				this.MaxValid = Math.Max(low, high);
			}
			else
			{
				this.MinValid = this.Min;
				this.MaxValid = this.Max;
			}
		}

		/// <summary>
		/// Writes the item into a dashboard file: its name and units, the parameter's number or the sensor, and the
		/// gauge's range once set.
		/// </summary>
		public void ToXml(XmlWriter writer, CultureInfo cultureInfo)
		{
			writer.WriteElementString("Name", this.Name);
			writer.WriteElementString("Units", this.Units ?? string.Empty);
			if (this.PID != null)
				writer.WriteElementString("PID", this.PID.Number.ToString(cultureInfo));
			SensorLoggableItem sensorItem = this as SensorLoggableItem;
			if (sensorItem != null)
				writer.WriteElementString("Sensor", sensorItem.MeasuringDevice.ToString());
			if (this.HasMinMax)
			{
				writer.WriteElementString("MinValid", this.minValid.ToString(cultureInfo));
				writer.WriteElementString("MaxValid", this.maxValid.ToString(cultureInfo));
			}
		}

		/// <summary>
		/// The item a dashboard file keeps (see <see cref="ToXml"/>): a standard parameter's item, a sensor's, else a
		/// plain item of that name and units.
		/// </summary>
		public static LoggableItem FromXml(XmlNode xmlNode, CultureInfo cultureInfo)
		{
			XmlNode pidNode = xmlNode.SelectSingleNode("PID");
			XmlNode sensorNode = xmlNode.SelectSingleNode("Sensor");
			PID pid = pidNode == null ? null : PID.Find(int.Parse(pidNode.InnerText, cultureInfo));
			LoggableItem item;
			if (pid != null)
				item = new PIDLoggableItem(pid);
			else if (sensorNode != null)
				item = new SensorLoggableItem((SensorMeasuringDevice)Enum.Parse(typeof(SensorMeasuringDevice), sensorNode.InnerText));
			else
				item = new LoggableItem(xmlNode.SelectSingleNode("Name").InnerText, xmlNode.SelectSingleNode("Units").InnerText, 0, 0);
			XmlNode minNode = xmlNode.SelectSingleNode("MinValid");
			XmlNode maxNode = xmlNode.SelectSingleNode("MaxValid");
			if (minNode != null && maxNode != null)
			{
				item.MinValid = double.Parse(minNode.InnerText, cultureInfo);
				item.MaxValid = double.Parse(maxNode.InnerText, cultureInfo);
			}
			return item;
		}

		#endregion
	}
}
