/*
 * Shows a digital gauge preview over the background image, with a table of frame properties that
 * edit the shared configuration's digital style. ViewDidLoad builds the preview and wires the
 * value slider and name field to it and to the configuration. It then installs the frame source,
 * whose edits write the style and then save it under the active template name. Overrides of the
 * base designer resize the preview, set up a value slider, apply a loaded template style and save
 * the style.
 */
using System;

using Foundation;
using UIKit;
using CoreGraphics;
using AdvancedColorPicker;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	partial class SGaugeDigitalDesignerViewController : SGaugeDesignerViewController
	{
		/// <summary>
		/// The only property source here; each of its edits ends in saving the style.
		/// </summary>
		FrameTableViewSource frameTableViewSource;

		DigitalGaugeView digitalGauge;

		/// <summary>
		/// Separate from Configuration; in this controller it only receives the name title.
		/// </summary>
		DigitalGaugeConfiguration digitalGaugeConfiguration;

		#region UIViewController

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			digitalGaugeConfiguration = new DigitalGaugeConfiguration();

			var gaugeRect = gaugeBackgroundImage.Frame;

			// The preview draws the shared Configuration cast to digital, so style edits made
			// through the table show in it.
			digitalGauge = new DigitalGaugeView(null, (DigitalGaugeConfiguration)Configuration, new PanelLayoutLocation());

			digitalGauge.Frame = gaugeRect;

			// The preview only displays; touches are not handled by it.
			digitalGauge.UserInteractionEnabled = false;

			gaugeBackgroundImage.AddSubview(digitalGauge);

			valueSlider.MaxValue = (float)Configuration.MaximumValue;

			valueTextField.Text = "0";

			valueSlider.MinValue = 0;
			valueSlider.MaxValue = 100;
			valueSlider.ValueChanged += delegate
			{
				digitalGauge.CurrentValue = (float)valueSlider.Value;
			};

			// Each name edit goes to both configurations; the same two writes run once below so
			// the title matches the field before any edit.
			nameTextField.EditingChanged += delegate
			{
				digitalGaugeConfiguration.Title1 = nameTextField.Text; 
				Configuration.Title1 = nameTextField.Text;
			};

			digitalGaugeConfiguration.Title1 = nameTextField.Text;
			Configuration.Title1 = nameTextField.Text;

			// Slider and preview start at a quarter of MaximumValue; with 100 that is 25.
			valueSlider.Value = (float)(Configuration.MaximumValue * 0.25f);
			digitalGauge.CurrentValue = (float)valueSlider.Value;

			// The source edits the shared configuration and gets a delegate that presents view
			// controllers animated from this controller.
			frameTableViewSource = new FrameTableViewSource((DigitalGaugeConfiguration)Configuration, vc => this.PresentViewController(vc, true, null));
			// Any property edit saves the active style under the active template's name.
			frameTableViewSource.Changed += delegate
			{
				SaveActiveStyleAsTemplate(activeTemplateName);
			};
			propertiesTableView.Source = frameTableViewSource;

			setActiveTableViewSource();
		}

		private void setActiveTableViewSource()
		{
			// With a single source there is nothing to switch; this only refreshes the rows.
			propertiesTableView.ReloadData();
		}

		#endregion

		#region SGaugeDesignerViewController

		protected override void SetGaugeFrame(CGRect frame)
		{
			digitalGauge.Frame = frame;
		}

		protected override void SetupValueSlider(UISlider slider)
		{
			slider.MinValue = (float)Configuration.MinimumValue;
			slider.MaxValue = (float)Configuration.MaximumValue;
			// Not continuous, so ValueChanged fires when the drag ends rather than on every move.
			slider.Continuous = false;

			slider.ValueChanged += delegate 
			{
				digitalGauge.CurrentValue = (float)slider.Value; 
			};
		}

		protected override void SetStyleFromTemplate(SGaugeStyle style)
		{
			// Styles of other gauge kinds are ignored and the current style stays.
			if (!(style is SGaugeDigitalStyle))
				return;

			((DigitalGaugeConfiguration)Configuration).Style = (SGaugeDigitalStyle)style;
			propertiesTableView.ReloadData();
		}
 
		/// <summary>
		/// Saves the style as the named template; without a name (a new template not saved yet) there is none to save.
		/// </summary>
		protected override void SaveActiveStyleAsTemplate(string templateName)
		{
			if (templateName != null)
				SGaugeStyleTemplateHelper.SaveDigitalTemplate(ApplicationDataDirectory, templateName, ((DigitalGaugeConfiguration)Configuration).Style);
		}

		#endregion

		private abstract partial class GaugeTableViewSource : GaugePropertyTableSource
		{
			private DigitalGaugeConfiguration digitalGaugeConfiguration;
			protected Action<UIViewController> presentViewControllerDelegate;

			public GaugeTableViewSource(DigitalGaugeConfiguration digitalGaugeConfiguration, Action<UIViewController> presentViewControllerDelegate)
			{
				this.digitalGaugeConfiguration = digitalGaugeConfiguration;
				this.presentViewControllerDelegate = presentViewControllerDelegate;
			}

			/// <summary>
			/// Read from the configuration on every access, so after a template replaces the style
			/// the rows edit the new one.
			/// </summary>
			protected SGaugeDigitalStyle Style 
			{
				get 
				{
					return digitalGaugeConfiguration.Style;
				}
			}

			/// <summary>
			/// Goes through the base OnChanged; the controller's Changed handler saves the style,
			/// so each setter below writes one frame value and then saves.
			/// </summary>
			protected void NotifyChange()
			{
				OnChanged();
			}
		}

		private partial class FrameTableViewSource : GaugeTableViewSource
		{
			private void SetInnerBackgroundColor(UIColor color)
			{
				Style.Frame.InnerBackgroundColor = color;
				NotifyChange();
			}

			private void SetOuterBackgroundColor(UIColor color)
			{
				Style.Frame.OuterBackgroundColor = color;
				NotifyChange();
			}

			private void SetInnerBackgroundBackColor(UIColor color)
			{
				Style.Frame.InnerBackgroundBackColor = color;
				NotifyChange();
			}

			private void SetOuterBackgroundBackColor(UIColor color)
			{
				Style.Frame.OuterBackgroundBackColor = color;
				NotifyChange();
			}

			private void SetBevelColor1(UIColor color)
			{
				Style.Frame.BevelColor1 = color;
				NotifyChange();
			}

			private void SetBevelColor2(UIColor color)
			{
				Style.Frame.BevelColor2 = color;
				NotifyChange();
			}

			private void SetBevelWidth(float value)
			{
				Style.Frame.BevelWidth = value;
				NotifyChange();
			}

			private void SetBevelFlatness(float value)
			{
				Style.Frame.BevelFlatness = value;
				NotifyChange();
			}
		}
	}
}
