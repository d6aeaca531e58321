using System;
using System.IO;
using System.Linq;

using MonoTouch.Dialog;

using WelmeBex.Mobile.Applications.Gauges;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The gauge designer of the iPad menu, in its plainest form: it lists the gauge templates saved
	/// (by <see cref="SGaugeStyleTemplateHelper"/>) under the application data folder, radial and digital.
	/// </summary>
	public class GaugeDesignerView : BaseDialogViewController
	{
		#region Initialization

		/// <summary>
		/// The designer over the app's data folder.
		/// </summary>
		public GaugeDesignerView()
			: this(WelmeBex.Utilities.ApplicationPaths.ApplicationDataPath)
		{
		}

		/// <summary>
		/// The designer over the templates saved under applicationDataDirectory.
		/// </summary>
		public GaugeDesignerView(string applicationDataDirectory)
		{
			this.applicationDataDirectory = applicationDataDirectory;
		}

		#endregion

		#region UIViewController

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			Title = "Gauge Designer";
		}

		public override void ViewWillAppear(bool animated)
		{
			base.ViewWillAppear(animated);
			Root = new RootElement("Gauge Designer")
			{
				templateSection("Radial Templates", SGaugeRadialStyle.TEMPLATE_PATH, SGaugeRadialStyle.TEMPLATE_SUFFIX),
				templateSection("Digital Templates", SGaugeDigitalStyle.TEMPLATE_PATH, SGaugeDigitalStyle.TEMPLATE_SUFFIX),
			};
		}

		#endregion

		#region Private members

		private readonly string applicationDataDirectory;

		/// <summary>
		/// One row per template saved in the folder, by name; a single "No saved templates" row when there is none.
		/// </summary>
		private Section templateSection(string caption, string templatePath, string suffix)
		{
			string folder = Path.Combine(this.applicationDataDirectory, templatePath);
			string[] names = Directory.Exists(folder)
				? Directory.GetFiles(folder, "*" + suffix).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase).ToArray()
				: new string[0];

			Section section = new Section(caption);
			foreach (string name in names)
				section.Add(new StyledStringElement(name));
			if (names.Length == 0)
				section.Add(new StyledStringElement("No saved templates"));
			return section;
		}

		#endregion
	}
}
