using System;

using Foundation;
using UIKit;
using System.Collections.Generic;
using WelmeBex.Utilities.Preferences;
using CoreGraphics;
using AdvancedColorPicker;


namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	partial class SGaugeRadialDesignerViewController : SGaugeDesignerViewController
	{
		RadialGaugeView radialGauge;
		UISegmentedControl propertySelector;

		FrameTableViewSource frameTableViewSource;
		AxisTableViewSource axisTableViewSource;
		NeedleTableViewSource needleTableViewSource;
		RangeTableViewSource rangeTableViewSource;

		RadialGaugeConfiguration radialGaugeConfiguration;

		#region UIViewController

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			radialGaugeConfiguration = new RadialGaugeConfiguration();

			var gaugeRect = gaugeBackgroundImage.Frame;

			radialGauge = new RadialGaugeView(gaugeRect);

			radialGauge.UserInteractionEnabled = false;

			configuration.style.gauge = new SGaugeRadialStyle();

			CGRect gaugeViewRect = new CGRect(CGPoint.Empty, gaugeBackgroundImage.Frame.Size);

			radialGauge.Background = configuration.style.gauge.OuterBackground.ToBackgroundItem(gaugeViewRect);
			radialGauge.InnerBackground = configuration.style.gauge.InnerBackground.ToBackgroundItem(gaugeViewRect);
			radialGauge.Bevel = configuration.style.gauge.BevelItem.ToBevelItem();
			radialGauge.Axis = configuration.style.gauge.Axis.ToAxisItem(gaugeViewRect);

			radialGauge.Needle = configuration.style.gauge.Needle.ToNeedleItem(gaugeViewRect);

			foreach (var range in configuration.style.gauge.Ranges)
			{
				radialGauge.AddRange(range.ToRangeItem(gaugeViewRect));
			}

			gaugeBackgroundImage.AddSubview(radialGauge);

			// This maximum is overwritten a few lines below, so the slider ends up ranging over 0
			// to 100 whatever the customisation holds.
			valueSlider.MaxValue = (float)configuration.customisation.maximumValue;

			valueTextField.Text = "0";

			valueSlider.MinValue = 0;
			valueSlider.MaxValue = 100;
			valueSlider.ValueChanged += delegate
			{
				radialGauge.Value = (float)valueSlider.Value;
			};

			nameTextField.TextChanged += delegate
			{
				radialGaugeConfiguration.name = nameTextField.Text;
				this.configuration.name = nameTextField.Text;
			};

			radialGaugeConfiguration.name = nameTextField.Text;
			this.configuration.name = nameTextField.Text;

			// The preview starts at a quarter of the configured maximum, for example 200 when the
			// maximum is 800; the slider clamps this to its own 0 to 100 range, so the example
			// shows 100.
			valueSlider.Value = (float)(configuration.customisation.maximumValue * 0.25f);
			// Setting the slider value from code does not raise ValueChanged here, so the gauge is
			// given the value directly.
			radialGauge.Value = (float)valueSlider.Value;

			// Each table source casts the shared configuration to RadialGaugeConfiguration; the
			// cast throws if the base class holds any other configuration type.
			frameTableViewSource = new FrameTableViewSource(radialGauge, (RadialGaugeConfiguration)configuration, vc => this.PresentViewController(vc, true, null));
			frameTableViewSource.Changed += HandlePropertyChanged;
			propertiesTableView.Source = frameTableViewSource;

			axisTableViewSource = new AxisTableViewSource(radialGauge, (RadialGaugeConfiguration)configuration, vc => this.PresentViewController(vc, true, null));
			axisTableViewSource.Changed += HandlePropertyChanged;

			needleTableViewSource = new NeedleTableViewSource(radialGauge, (RadialGaugeConfiguration)configuration, vc => this.PresentViewController(vc, true, null));
			needleTableViewSource.Changed += HandlePropertyChanged;

			// The range source also gets the table view and gauge size, because adding a range
			// reloads the table and builds its range item against the gauge.
			rangeTableViewSource = new RangeTableViewSource(propertiesTableView, gaugeBackgroundImage.Frame.Size, radialGauge, (RadialGaugeConfiguration)configuration, vc => this.PresentViewController(vc, true, null));
			rangeTableViewSource.Changed += HandlePropertyChanged;
		}

		/// <summary>
		/// Layout can run many times, so the old selector is removed first; otherwise each pass
		/// would stack another segmented control in the controls view.
		/// </summary>
		public override void ViewWillLayoutSubviews()
		{
			base.ViewWillLayoutSubviews();

			if (propertySelector != null)
				propertySelector.RemoveFromSuperview();

			// A fresh control is built on every layout pass, so the selection resets to segment 2
			// (needle) and the needle table is shown again each time.
			propertySelector = new UISegmentedControl(new string[]
				{
					LocalizableString.FrameConfigurationString,
					LocalizableString.AxisConfigurationString,
					LocalizableString.NeedleConfigurationString,
					LocalizableString.RangeConfigurationString
				})
			{
				// The selector is centred over the properties table horizontally and inset 6
				// points from the top and bottom of the controls view.
				Frame = new CGRect(new CGPoint((controlsBackgroundView.Bounds.Width - propertiesTableView.Bounds.Width) / 2.0f + propertiesTableView.Frame.X + cancelButton.Bounds.X, 6), new CGSize(propertiesTableView.Bounds.Size.Width - cancelButton.Bounds.X * 2, controlsBackgroundView.Bounds.Size.Height - 12)),
				SelectedSegment = 2,
				TintColor = new UIColor(red: 0.2f, green: 0.55f, blue: 0.85f, alpha: 1),
				ApportionsSegmentWidthsByContent = true,
			};

			propertySelector.ValueChanged += delegate
			{
				setActiveTableViewSource();
			};

			// Called once here so the table matches the initial segment before the user touches
			// the control.
			setActiveTableViewSource();

			controlsBackgroundView.AddSubview(propertySelector);
		}

		/// <summary>
		/// Segment indices must stay in the same order as the strings given to the selector: 0
		/// frame, 1 axis, 2 needle, 3 range; any other index leaves the current source in place.
		/// </summary>
		private void setActiveTableViewSource()
		{
			switch (propertySelector.SelectedSegment)
			{
				case 0: // we are frame

					propertiesTableView.Source = frameTableViewSource;
					break;

				case 1: // we are axis

					propertiesTableView.Source = axisTableViewSource;
					break;

				case 2: // we are needle

					propertiesTableView.Source = needleTableViewSource;
					break;

				case 3: // we are range

					propertiesTableView.Source = rangeTableViewSource;
					break;
			}

			propertiesTableView.ReloadData();
		}

		#endregion

		#region SGaugeDesignerViewController

		protected override void SetGaugeFrame(CGRect frame)
		{
		}

		/// <summary>
		/// Unlike the setup in ViewDidLoad, this uses the configured minimum and maximum and only
		/// updates the gauge when the user releases the slider.
		/// </summary>
		protected override void SetupValueSlider(UISlider slider)
		{
			slider.MinValue = (float)configuration.customisation.minimumValue;
			slider.MaxValue = (float)configuration.customisation.maximumValue;
			slider.Continuous = false;

			slider.ValueChanged += delegate 
			{
				radialGauge.Value = (float)slider.Value; 
			};
		}

		protected override void SetStyleFromTemplate(SGaugeStyle style)
		{
			// A template of another gauge type is ignored so a digital style never reaches this
			// radial designer.
			if (!(style is SGaugeRadialStyle))
				return;

			propertiesTableView.ReloadData();
		}

		protected override void SaveActiveStyleAsTemplate(string templateName)
		{

		}

		#endregion

		#region Event Handlers

		private void HandlePropertyChanged(object sender, EventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Base for the property tables: each edit writes to both the stored style and the live
		/// gauge view so the preview and the saved settings stay in step.
		/// </summary>
		private abstract class GaugeTableViewSource : UITableViewSourceStyled
		{
			protected RadialGaugeView radialGauge;
			protected RadialGaugeConfiguration configuration;
			protected Action<UIViewController> presentViewControllerDelegate;

			public GaugeTableViewSource(RadialGaugeView radialGauge, RadialGaugeConfiguration configuration, Action<UIViewController> presentViewControllerDelegate)
			{
				this.radialGauge = radialGauge;
				this.configuration = configuration;
				this.presentViewControllerDelegate = presentViewControllerDelegate;
			}

			protected SGaugeRadialStyle Style 
			{
				get 
				{
					// Returns null when the configuration holds a style that is not radial, and
					// every setter below would then throw.
					return configuration.style.gauge as SGaugeRadialStyle;
				}
			}

			protected void NotifyChange()
			{

			}
		}

		private partial class FrameTableViewSource : GaugeTableViewSource
		{
			/// <summary>
			/// The style value is written first and then the view, so the reloaded rows read the
			/// new value from the style.
			/// </summary>
			private void SetStartAngle(float value)
			{
				Style.startAngle = value;
				radialGauge.StartAngle = value;
				tableView.ReloadData();

				NotifyChange();
			}

			private void SetEndAngle(float value)
			{
				Style.endAngle = value;
				radialGauge.EndAngle = value;
				tableView.ReloadData();

				NotifyChange();
			}

			private void SetInnerBackgroundColor(UIColor color)
			{
				Style.innerBackground.color = color.ToRGBA();
				radialGauge.InnerBackground.Color = color.ToRGBA();

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetOuterBackgroundColor(UIColor color)
			{
				Style.outerBackground.color = color.ToRGBA();
				radialGauge.Background.Color = color.ToRGBA();

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetInnerBackgroundBackColor(UIColor color)
			{
				Style.innerBackground.backColor = color.ToRGBA();
				radialGauge.InnerBackground.BackColor = color.ToRGBA();

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetOuterBackgroundBackColor(UIColor color)
			{
				Style.outerBackground.backColor = color.ToRGBA();
				radialGauge.Background.BackColor = color.ToRGBA();

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetBevelColor1(UIColor color)
			{
				Style.bevel.color1 = color.ToRGBA();
				radialGauge.Bevel.Color1 = color.ToRGBA();

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetBevelColor2(UIColor color)
			{
				Style.bevel.color2 = color.ToRGBA();
				radialGauge.Bevel.Color2 = color.ToRGBA();

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetBevelWidth(float value)
			{
				Style.bevel.width = value;
				radialGauge.Bevel.Width = value;
				tableView.ReloadData();

				NotifyChange();
			}

			private void SetBevelFlatness(float value)
			{
				Style.bevel.flatness = value;
				radialGauge.Bevel.Flatness = value;

				tableView.ReloadData();

				NotifyChange();
			}
		}

		private partial class AxisTableViewSource : GaugeTableViewSource
		{
		}

		private partial class NeedleTableViewSource : GaugeTableViewSource
		{
		}

		private partial class RangeTableViewSource : GaugeTableViewSource
		{
			#region Private Types

			private class ButtonTableViewCell : UITableViewCell
			{
				public const string Identifier = "ButtonCell";
				public const float CellHeight = 40f;

				UIButton button;

				Action buttonClickHandler;

				public ButtonTableViewCell(string caption, Action buttonClickHandler)
					: base(UITableViewCellStyle.Default, ButtonTableViewCell.Identifier)
				{
					button = new UIButton()
					{
						Font = UIFont.SystemFontOfSize(12),
						ContentEdgeInsets = new UIEdgeInsets(0, 8, 0, 8),
						ContentHorizontalAlignment = UIControlContentHorizontalAlignment.Left,
						BackgroundColor = UIColor.White,
						AdjustsImageWhenHighlighted = true
					};

					button.Layer.BorderColor = new CGColor(0.9f, 0.9f, 0.9f);
					button.Layer.BorderWidth = 1f;

					button.TintColor = UIColor.White;
					button.SetTitle(caption, UIControlState.Normal);
					button.SetTitleColor(UIColor.Black, UIControlState.Normal);

					button.SetBackgroundImage(new UIImage(Resources.Design.translucentbutton_png), UIControlState.Normal);
					button.SetBackgroundImage(new UIImage(Resources.Design.translucentbuttonhilight_png), UIControlState.Highlighted);

					ContentView.AddSubview(button);
					button.TouchUpInside += Button_TouchUpInside;
					this.buttonClickHandler = buttonClickHandler;
				}
                
				public override void LayoutSubviews()
				{
					base.LayoutSubviews();
					button.Frame = ContentView.Bounds;
				}

				void Button_TouchUpInside(object sender, EventArgs e)
				{
					if (this.buttonClickHandler != null)
					{
						this.buttonClickHandler();
					}
				}

				protected override void Dispose(bool disposing)
				{
					base.Dispose(disposing);
					if (disposing)
					{
						button.TouchUpInside -= Button_TouchUpInside;
						button.Dispose();
						buttonClickHandler = null;
					}
				}
			}

			/// <summary>
			/// Header row for one colour range, with a button that removes that range.
			/// </summary>
			private class RangeHeaderTableViewCell : UITableViewCell
			{
				public const string Identifier = "RangeHeaderCell";
				public const float CellHeight = 40f;

				UIButton removeRangeButton;

				Action removeAction;

				public RangeHeaderTableViewCell()
					: base(UITableViewCellStyle.Default, RangeHeaderTableViewCell.Identifier)
				{
					this.Layer.BorderWidth = 1f;
					this.Layer.BorderColor = new CGColor(0.9f, 0.9f, 0.9f);

					this.BackgroundView = new UIImageView(new UIImage(WelmeBex.Resources.Design.translucentbutton_png).CreateResizableImage(new UIEdgeInsets(16, 16, 16, 16)));

					removeRangeButton = new UIButton()
					{
						Frame = new CGRect(264, 6, 28, 28)
					};
					removeRangeButton.TintColor = UIColor.Black;
					// The icon is loaded from the bundle path when the OBDService.SViewController
					// class exists at runtime, and from the embedded resource otherwise.
					removeRangeButton.SetImage(ObjCRuntime.Class.GetHandle("OBDService.SViewController") != IntPtr.Zero ? UIImage.FromBundle("/Resources/Design/eliminar_icono") : new UIImage(WelmeBex.Resources.Design.eliminar_icono_png), UIControlState.Normal);

					removeRangeButton.AutosizesSubviews = true;
					removeRangeButton.AutoresizingMask = UIViewAutoresizing.FlexibleRightMargin;

					ContentView.AddSubview(removeRangeButton);
					removeRangeButton.TouchUpInside += RemoveRangeButton_TouchUpInside;
				}

				public Action RemoveAction
				{
					set
					{
						// The assigned action is wrapped so the button hides itself after
						// removing, which keeps a second tap from removing again; assigning null
						// clears it.
						removeAction = value != null ? () => {
							value();
							removeRangeButton.Hidden = true;
						} : value;
					}
				}

				void RemoveRangeButton_TouchUpInside(object sender, EventArgs e)
				{
					if (removeAction != null)
					{
						removeAction();
					}
				}

				/// <summary>
				/// The handler is detached before disposing the button so a late touch cannot call
				/// into a released cell.
				/// </summary>
				protected override void Dispose(bool disposing)
				{
					base.Dispose(disposing);
					if (disposing)
					{
						removeRangeButton.TouchUpInside -= RemoveRangeButton_TouchUpInside;
						removeRangeButton.Dispose();
						removeRangeButton = null;
						removeAction = null;
					}
				}
			}
			#endregion

			/// <summary>
			/// Adds a range spanning 90 to 270 in dark grey with two default bevel colours, then
			/// appends it to both the style and the gauge so their range lists keep the same order.
			/// </summary>
			void addNewRange(UITableView tableView)
			{
				SGaugeRange range = new SGaugeRange();

				range.start = 90;
				range.end = 270;
				range.color.red = 50;
				range.color.green = 50;
				range.color.blue = 50;
				range.bevelColors = new SColor4[]
				{
					new SColor4(),
					new SColor4()
				};

				Style.ranges.Add(range);
				// The range item is built against the gauge bounds rather than the frame, so it
				// uses the view's own coordinates.
				radialGauge.AddRange(range.ToRangeItem(radialGauge.Bounds));

				tableView.ReloadData();
			}
		}
	}
}
