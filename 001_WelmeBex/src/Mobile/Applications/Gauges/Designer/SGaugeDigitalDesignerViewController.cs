using System;

using Foundation;
using UIKit;
using CoreGraphics;
using AdvancedColorPicker;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	partial class SGaugeDigitalDesignerViewController : SGaugeDesignerViewController
	{
		FrameTableViewSource frameTableViewSource;

		DigitalGaugeView digitalGauge;

		DigitalGaugeConfiguration digitalGaugeConfiguration;

		#region UIViewController

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			digitalGaugeConfiguration = new DigitalGaugeConfiguration();

			var gaugeRect = gaugeBackgroundImage.Frame;

			digitalGauge = new DigitalGaugeView();

			digitalGauge.Frame = gaugeRect;

			digitalGauge.UserInteractionEnabled = false;

			// The drawing area is the background image bounds contracted by 10 on each side, for
			// example 200 by 100 becomes 180 by 80.
			var gaugeViewRect = gaugeBackgroundImage.Bounds.Contract(10, 10, 10, 10);

			configuration.style.gauge = new SGaugeDigitalStyle();

			digitalGauge.Background = configuration.style.gauge.OuterBackground.ToBackgroundItem(gaugeViewRect);
			digitalGauge.InnerBackground = configuration.style.gauge.InnerBackground.ToBackgroundItem(gaugeViewRect);
			digitalGauge.Bevel = configuration.style.gauge.BevelItem.ToBevelItem();

			gaugeBackgroundImage.AddSubview(digitalGauge);

			// Overwritten just below; the slider ranges from 0 to 100 regardless of the configured
			// maximum.
			valueSlider.MaxValue = (float)configuration.customisation.maximumValue;

			valueTextField.Text = "0";

			valueSlider.MinValue = 0;
			valueSlider.MaxValue = 100;
			valueSlider.ValueChanged += delegate
			{
				digitalGauge.Value = (float)valueSlider.Value;
			};

			nameTextField.TextChanged += delegate
			{
				digitalGaugeConfiguration.name = nameTextField.Text; 
				configuration.name = nameTextField.Text;
			};

			digitalGaugeConfiguration.name = nameTextField.Text;
			configuration.name = nameTextField.Text;

			// Starts the preview at a quarter of the configured maximum, clamped by the slider to
			// its 0 to 100 range.
			valueSlider.Value = (float)(configuration.customisation.maximumValue * 0.25f);
			digitalGauge.Value = (float)valueSlider.Value;

			// The cast throws if the shared configuration is not a DigitalGaugeConfiguration.
			frameTableViewSource = new FrameTableViewSource((DigitalGaugeConfiguration)configuration, vc => this.PresentViewController(vc, true, null));
			// Any property edit saves the active style under the configuration's template name.
			frameTableViewSource.Changed += delegate
			{
				SaveActiveStyleAsTemplate(configuration.templateName);
			};
			propertiesTableView.Source = frameTableViewSource;

			setActiveTableViewSource();
		}

		/// <summary>
		/// The digital designer has a single property table, so switching only reloads it.
		/// </summary>
		private void setActiveTableViewSource()
		{
			propertiesTableView.ReloadData();
		}

		#endregion

		#region SGaugeDesignerViewController

		protected override void SetGaugeFrame(CGRect frame)
		{
		}

		protected override void SetupValueSlider(UISlider slider)
		{
			slider.MinValue = (float)configuration.customisation.minimumValue;
			slider.MaxValue = (float)configuration.customisation.maximumValue;
			slider.Continuous = false;

			slider.ValueChanged += delegate 
			{
				digitalGauge.Value = (float)slider.Value; 
			};
		}

		protected override void SetStyleFromTemplate(SGaugeStyle style)
		{
			// Styles of another gauge type are ignored so a radial style never reaches this
			// digital designer.
			if (!(style is SGaugeDigitalStyle))
				return;

			propertiesTableView.ReloadData();
		}
 
		protected override void SaveActiveStyleAsTemplate(string templateName)
		{

		}

		#endregion

		private abstract class GaugeTableViewSource : UITableViewSourceStyled
		{
			private DigitalGaugeConfiguration digitalGaugeConfiguration;
			protected Action<UIViewController> presentViewControllerDelegate;

			public GaugeTableViewSource(DigitalGaugeConfiguration digitalGaugeConfiguration, Action<UIViewController> presentViewControllerDelegate)
			{
				this.digitalGaugeConfiguration = digitalGaugeConfiguration;
				this.presentViewControllerDelegate = presentViewControllerDelegate;
			}

			protected SGaugeDigitalStyle Style 
			{
				get 
				{
					// Returns null when the stored style is not digital.
					return digitalGaugeConfiguration.style.gauge as SGaugeDigitalStyle;
				}
			}

			protected void NotifyChange()
			{

			}
		}

		private partial class FrameTableViewSource : GaugeTableViewSource
		{
			private void SetInnerBackgroundColor(UIColor color)
			{
			}

			private void SetOuterBackgroundColor(UIColor color)
			{
			}

			private void SetInnerBackgroundBackColor(UIColor color)
			{
			}

			private void SetOuterBackgroundBackColor(UIColor color)
			{
			}

			private void SetBevelColor1(UIColor color)
			{
			}

			private void SetBevelColor2(UIColor color)
			{
			}

			private void SetBevelWidth(float value)
			{
			}

			private void SetBevelFlatness(float value)
			{
			}
		}
	}
}
