/*
 * Supplies the digital designer's two template lists and the rows of its frame table. Built-in
 * templates come from the fixed digital list, and saved ones are loaded from the designer's
 * application data directory.
 */
using System;
using System.Collections.Generic;

using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	partial class SGaugeDigitalDesignerViewController
	{
		/// <summary>
		/// The designer of the digital gauge configuration's style.
		/// </summary>
		public SGaugeDigitalDesignerViewController(DigitalGaugeConfiguration configuration, UIColor backgroundColor)
			: base(configuration, backgroundColor)
		{
		}

		protected override IList<SGaugeTemplate> GetBuiltInTemplates()
		{
			return SGaugeTemplate.BuiltInDigitalGaugeTemplates;
		}

		protected override IList<SGaugeTemplate> GetUserTemplates()
		{
			return SGaugeStyleTemplateHelper.LoadDigitalTemplates(ApplicationDataDirectory);
		}

		private abstract partial class GaugeTableViewSource
		{
			protected override Action<UIViewController> Presenter
			{
				get { return presentViewControllerDelegate; }
			}
		}

		private partial class FrameTableViewSource
		{
			public FrameTableViewSource(DigitalGaugeConfiguration digitalGaugeConfiguration, Action<UIViewController> presentViewControllerDelegate)
				: base(digitalGaugeConfiguration, presentViewControllerDelegate)
			{
			}

			protected override GaugePropertyRow[] Rows
			{
				get
				{
					// Builds all eight frame rows from the style's current frame whenever the
					// table asks for a count or a cell, so every row shows the value last set.
					return GaugePropertyRow.FrameRows(Style.Frame, SetInnerBackgroundColor, SetOuterBackgroundColor, SetInnerBackgroundBackColor, SetOuterBackgroundBackColor,
						SetBevelColor1, SetBevelColor2, SetBevelWidth, SetBevelFlatness);
				}
			}
		}
	}
}
