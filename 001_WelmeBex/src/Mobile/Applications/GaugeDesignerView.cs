using System;
using System.Collections.Generic;

using MonoTouch.Dialog;
using UIKit;

using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Mobile.Applications.Gauges.Designer;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The gauge designer of the iPad menu: it lists the gauge templates saved (by
	/// <see cref="SGaugeStyleTemplateHelper"/>) under the application data folder, radial and digital, and
	/// opens the radial or digital designer for a new template or a saved one.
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
				templateSection("Radial Templates", "New Radial Template", SGaugeStyleTemplateHelper.LoadRadialTemplates(this.applicationDataDirectory), openRadialDesigner),
				templateSection("Digital Templates", "New Digital Template", SGaugeStyleTemplateHelper.LoadDigitalTemplates(this.applicationDataDirectory), openDigitalDesigner),
			};
		}

		#endregion

		#region Private members

		private readonly string applicationDataDirectory;

		/// <summary>
		/// The row of a new template, then one row per template saved, by name (a single "No saved templates"
		/// row when there is none); each opens the designer.
		/// </summary>
		private Section templateSection(string caption, string newCaption, IList<SGaugeTemplate> templates, Action<string, SGaugeTemplate> openDesigner)
		{
			Section section = new Section(caption);
			section.Add(new StyledStringElement(newCaption, () => openDesigner(newCaption, null)));
			foreach (SGaugeTemplate template in templates)
				section.Add(new StyledStringElement(template.Name, () => openDesigner(template.Name, template)));
			if (templates.Count == 0)
				section.Add(new StyledStringElement("No saved templates"));
			return section;
		}

		/// <summary>
		/// Opens the radial designer over a gauge from 0 to 100 in the first built-in style, with the template's
		/// style when there is one.
		/// </summary>
		private void openRadialDesigner(string title, SGaugeTemplate template)
		{
			RadialGaugeConfiguration configuration = new RadialGaugeConfiguration(new SGaugeRadialStyle(SGaugeRadialBuiltInStyle.Dark)) { MaximumValue = 100 };
			openDesigner(title, template, new SGaugeRadialDesignerViewController(configuration, TableViewUtilities.DefaultBackgroundColor));
		}

		/// <summary>
		/// Opens the digital designer over a gauge from 0 to 100 in the first built-in style, with the template's
		/// style when there is one.
		/// </summary>
		private void openDigitalDesigner(string title, SGaugeTemplate template)
		{
			DigitalGaugeConfiguration configuration = new DigitalGaugeConfiguration(new SGaugeDigitalStyle(SGaugeDigitalBuiltInStyle.Dark)) { MaximumValue = 100 };
			openDesigner(title, template, new SGaugeDigitalDesignerViewController(configuration, TableViewUtilities.DefaultBackgroundColor));
		}

		/// <summary>
		/// Shows the designer over the whole screen (its Cancel closes it, and the list is read again).
		/// </summary>
		private void openDesigner(string title, SGaugeTemplate template, SGaugeDesignerViewController designer)
		{
			designer.Title = title;
			designer.ApplicationDataDirectory = this.applicationDataDirectory;
			if (template != null)
				designer.LoadTemplate(template);
			PresentViewController(new UINavigationController(designer) { ModalPresentationStyle = UIModalPresentationStyle.FullScreen }, true, null);
		}

		#endregion
	}
}
