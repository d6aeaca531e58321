using System.Linq;
using System.Xml;
using Foundation;

namespace WelmeBex.Mobile.Applications
{
	public class PanelLayoutLocation
	{
		/// <summary>
		/// Fields hold fractions, with 100 as the default; ToXml multiplies by 100, so 0.5 is
		/// written as "50".
		/// </summary>
		private float widthPercentage = 100;

		private float heightPercentage = 100;

		private float leftPercentage = 0;

		private float topPercentage = 0;

		private bool isSquare;

		public PanelLayoutLocation() : this(100, 100, 0, 0, false) {}

		public PanelLayoutLocation(float widthPercentage, 
			float heightPercentage, 
			float leftPercentage, 
			float topPercentage) : this (widthPercentage, heightPercentage, leftPercentage, topPercentage, false) { }

		public PanelLayoutLocation(float widthPercentage, 
			float heightPercentage, 
			float leftPercentage, 
			float topPercentage,
			bool isSquare)
		{
			this.WidthPercentage = widthPercentage;
			this.HeightPercentage = heightPercentage;
			this.LeftPercentage = leftPercentage;
			this.TopPercentage = topPercentage;
			this.IsSquare = isSquare;
		}

		internal float WidthPercentage { get => widthPercentage; set => widthPercentage = value; }
		internal float HeightPercentage { get => heightPercentage; set => heightPercentage = value; }
		internal float LeftPercentage { get => leftPercentage; set => leftPercentage = value; }
		internal float TopPercentage { get => topPercentage; set => topPercentage = value; }
		internal bool IsSquare { set => isSquare = value; }

		/// <summary>
		/// Whether the panel is on the left: at the left edge, narrower than the page.
		/// </summary>
		internal bool IsLeft => leftPercentage == 0 && widthPercentage < 100;

		/// <summary>
		/// Whether the panel is on the right: away from the left edge.
		/// </summary>
		internal bool IsRight => leftPercentage > 0;

		/// <summary>
		/// The location as a dashboard file keeps it (see <see cref="LocationExtensions.FromString"/>): width, height,
		/// left and top percentages and whether the panel is square, separated by ';', in the invariant culture.
		/// </summary>
		public override string ToString()
		{
			return string.Join(";", new object[] { widthPercentage, heightPercentage, leftPercentage, topPercentage, isSquare }.Select(v => System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// Values are written in the given culture, so the reader must parse them with the same
		/// culture, e.g. "0,5" under a comma-decimal locale.
		/// </summary>
		internal void ToXml(XmlWriter writer, System.Globalization.CultureInfo cultureInfo)
		{
			writer.WriteStartElement("layoutArea");
			writer.WriteAttributeString ("isSquare", this.isSquare.ToString(cultureInfo));
			writer.WriteAttributeString("widthPercentage", (this.widthPercentage * 100).ToString(cultureInfo));
			writer.WriteAttributeString("heightPercentage", (this.heightPercentage * 100).ToString(cultureInfo));
			writer.WriteAttributeString("leftPercentage", (this.leftPercentage * 100).ToString(cultureInfo));
			writer.WriteAttributeString("topPercentage", (this.topPercentage * 100).ToString(cultureInfo));
			writer.WriteEndElement();
		}
	}
}
