/*
 * Saves and deletes user gauge-style templates under the app's data directory, with a radial and a
 * digital variant of each operation. Saving hands the style and its type's template path to
 * SaveTemplate, while deleting builds the file name itself.
 */
using System.IO;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

using System.Runtime.CompilerServices;

namespace WelmeBex.Mobile.Applications.Gauges
{
	static partial class SGaugeStyleTemplateHelper
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SaveRadialTemplate(string applicationDataDirectory, string name, SGaugeRadialStyle style)
		{
			SGaugeStyleTemplateHelper.SaveTemplate(applicationDataDirectory, name, style, SGaugeRadialStyle.TEMPLATE_PATH);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DeleteRadialTemplate(string applicationDataDirectory, string name)
		{
			// The path joins the data directory, a slash, the type's template path, the name and
			// the type's suffix as plain strings, with nothing inserted between TEMPLATE_PATH and
			// the name. File.Delete does nothing when the file is absent but throws when the
			// directory does not exist.
			string file = applicationDataDirectory + "/" + SGaugeRadialStyle.TEMPLATE_PATH + name + SGaugeRadialStyle.TEMPLATE_SUFFIX;
			File.Delete(file);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SaveDigitalTemplate(string applicationDataDirectory, string name, SGaugeDigitalStyle style)
		{
			SGaugeStyleTemplateHelper.SaveTemplate(applicationDataDirectory, name, style, SGaugeDigitalStyle.TEMPLATE_PATH);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DeleteDigitalTemplate(string applicationDataDirectory, string name)
		{
			// Same layout, using the digital type's path and suffix.
			string file = applicationDataDirectory + "/" + SGaugeDigitalStyle.TEMPLATE_PATH + name + SGaugeDigitalStyle.TEMPLATE_SUFFIX;
			File.Delete(file);
		}
	}
}
