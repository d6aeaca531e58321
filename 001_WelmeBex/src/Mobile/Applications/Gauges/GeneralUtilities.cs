using System;
using System.Globalization;
using System.Xml;

using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges
{
	/// <summary>
	/// Reads the values of gauge style files: each value is the text of the first element of its
	/// name under a node; colours are written as "#RRGGBBAA".
	/// </summary>
	internal static class GeneralUtilities
	{
		/// <summary>
		/// Writes the colour as "#RRGGBBAA" (hexadecimal components).
		/// </summary>
		internal static void GetXmlColorString(this UIColor color, out string colorString)
		{
			nfloat red, green, blue, alpha;
			color.GetRGBA(out red, out green, out blue, out alpha);
			colorString = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", toByte(red), toByte(green), toByte(blue), toByte(alpha));
		}

		/// <summary>
		/// The colour of the named element; black when the element is absent or not a colour.
		/// </summary>
		internal static UIColor GetXmlNodeColor(XmlNode xmlNode, string name)
		{
			UIColor color;
			return TryParseXmlColor(getText(xmlNode, name), out color) ? color : UIColor.Black;
		}

		/// <summary>
		/// Reads a colour written as "#RRGGBBAA"; false when the text is not one.
		/// </summary>
		internal static bool TryParseXmlColor(string text, out UIColor color)
		{
			uint rgba;
			color = null;
			if (text == null || text.Length != 9 || !text.StartsWith("#") || !uint.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgba))
				return false;

			color = UIColor.FromRGBA((rgba >> 24) / 255f, ((rgba >> 16) & 0xFF) / 255f, ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
			return true;
		}

		/// <summary>
		/// The number of the named element, read with the given culture; 0 when absent.
		/// </summary>
		internal static double GetXmlNodeDoubleValue(XmlNode xmlNode, string name, CultureInfo cultureInfo)
		{
			double value;
			return double.TryParse(getText(xmlNode, name), NumberStyles.Float, cultureInfo, out value) ? value : 0;
		}

		/// <summary>
		/// True when the named element holds "true"; false when absent.
		/// </summary>
		internal static bool GetXmlNodeBooleanValue(XmlNode xmlNode, string name)
		{
			return getText(xmlNode, name) == "true";
		}

		/// <summary>
		/// The number held by the named attribute of the node, read with the given culture; "true"
		/// counts as 1; 0 when the node or the attribute is absent.
		/// </summary>
		internal static double GetXmlAttributeDoubleValue(XmlNode xmlNode, string name, CultureInfo cultureInfo)
		{
			string text = xmlNode?.Attributes[name]?.Value;
			double value;
			if (text == "true")
				return 1;
			return double.TryParse(text, NumberStyles.Float, cultureInfo, out value) ? value : 0;
		}

		static string getText(XmlNode xmlNode, string name)
		{
			XmlNode node = xmlNode.SelectSingleNode("descendant-or-self::" + name);
			return node?.InnerText;
		}

		static int toByte(nfloat component)
		{
			return (int)Math.Round(Math.Clamp((double)component, 0, 1) * 255);
		}
	}
}
