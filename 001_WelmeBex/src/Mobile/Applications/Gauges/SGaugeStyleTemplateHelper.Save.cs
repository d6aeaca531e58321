using System.IO;

namespace WelmeBex.Mobile.Applications.Gauges
{
	static partial class SGaugeStyleTemplateHelper
	{
		/// <summary>
		/// Saves the style as the named template: applicationDataDirectory/templatePath/name plus
		/// the template ending, the file that the Delete methods remove.
		/// </summary>
		internal static void SaveTemplate(string applicationDataDirectory, string name, SGaugeStyle style, string templatePath)
		{
			string suffix = style is SGaugeRadialStyle ? SGaugeRadialStyle.TEMPLATE_SUFFIX : SGaugeDigitalStyle.TEMPLATE_SUFFIX;
			string file = applicationDataDirectory + "/" + templatePath + name + suffix;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			style.Save(file);
		}
	}
}
