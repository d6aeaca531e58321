using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelmeBex.Mobile.Applications.Gauges
{
	static partial class SGaugeStyleTemplateHelper
	{
		/// <summary>
		/// The radial templates saved under the application data directory, by name.
		/// </summary>
		internal static IList<SGaugeTemplate> LoadRadialTemplates(string applicationDataDirectory)
		{
			return loadTemplates(applicationDataDirectory, SGaugeRadialStyle.TEMPLATE_PATH, SGaugeRadialStyle.TEMPLATE_SUFFIX, () => new SGaugeRadialStyle());
		}

		/// <summary>
		/// The digital templates saved under the application data directory, by name.
		/// </summary>
		internal static IList<SGaugeTemplate> LoadDigitalTemplates(string applicationDataDirectory)
		{
			return loadTemplates(applicationDataDirectory, SGaugeDigitalStyle.TEMPLATE_PATH, SGaugeDigitalStyle.TEMPLATE_SUFFIX, () => new SGaugeDigitalStyle());
		}

		/// <summary>
		/// Each file of the folder with the template ending, read into a new style and named as the file;
		/// in the order of their names, whatever their case.
		/// </summary>
		private static IList<SGaugeTemplate> loadTemplates(string applicationDataDirectory, string templatePath, string suffix, Func<SGaugeStyle> createStyle)
		{
			string folder = Path.Combine(applicationDataDirectory, templatePath);
			if (!Directory.Exists(folder))
				return new List<SGaugeTemplate>();

			return Directory.GetFiles(folder, "*" + suffix).OrderBy(Path.GetFileNameWithoutExtension, StringComparer.CurrentCultureIgnoreCase).Select(file =>
			{
				SGaugeStyle style = createStyle();
				style.Load(file);
				return new SGaugeTemplate { Name = Path.GetFileNameWithoutExtension(file), Style = style };
			}).ToList();
		}
	}
}
