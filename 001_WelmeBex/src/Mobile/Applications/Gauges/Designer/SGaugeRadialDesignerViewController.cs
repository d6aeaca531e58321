/*
 * Shows a radial gauge preview with four property tables (frame, axis, needle, range) that edit
 * the shared configuration's radial style. A segmented control chooses which table the properties
 * view shows. ViewDidLoad creates the preview and the four sources; all share the configuration
 * and report edits to HandlePropertyChanged, which redraws the preview. Each layout pass replaces
 * the segmented control and carries its selection over. The range source adds ranges to the style
 * and uses header and button cells; the base-designer overrides resize the preview, set up a
 * slider, apply a template style and save it.
 */
using System;

using Foundation;
using UIKit;
using System.Collections.Generic;
using CoreGraphics;
using AdvancedColorPicker;


namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	partial class SGaugeRadialDesignerViewController : SGaugeDesignerViewController
	{
		RadialGaugeView radialGauge;
		/// <summary>
		/// Null until the first layout pass, which is why ViewWillLayoutSubviews falls back to
		/// segment 2 then.
		/// </summary>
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

			// The preview gets the shared Configuration cast to radial, so edits to its style show
			// once it redraws.
			radialGauge = new RadialGaugeView(null, (RadialGaugeConfiguration)Configuration, new PanelLayoutLocation()) { Frame = gaugeRect };

			// The preview only displays; touches are not handled by it.
			radialGauge.UserInteractionEnabled = false;

			gaugeBackgroundImage.AddSubview(radialGauge);

			valueSlider.MaxValue = (float)Configuration.MaximumValue;

			valueTextField.Text = "0";

			valueSlider.MinValue = 0;
			valueSlider.MaxValue = 100;
			valueSlider.ValueChanged += delegate
			{
				radialGauge.CurrentValue = (float)valueSlider.Value;
			};

			// Each name edit goes to both the local configuration and the shared Configuration the
			// preview draws.
			nameTextField.EditingChanged += delegate
			{
				radialGaugeConfiguration.Title1 = nameTextField.Text;
				this.Configuration.Title1 = nameTextField.Text;
			};

			// The same writes run once here so the title matches the field before any edit.
			radialGaugeConfiguration.Title1 = nameTextField.Text;
			this.Configuration.Title1 = nameTextField.Text;

			// Slider and preview start at a quarter of MaximumValue; with 100 that is 25.
			valueSlider.Value = (float)(Configuration.MaximumValue * 0.25f);
			radialGauge.CurrentValue = (float)valueSlider.Value;

			// The frame source is what the table shows until the first layout pass applies the
			// selected segment.
			frameTableViewSource = new FrameTableViewSource(radialGauge, (RadialGaugeConfiguration)Configuration, vc => this.PresentViewController(vc, true, null));
			frameTableViewSource.Changed += HandlePropertyChanged;
			propertiesTableView.Source = frameTableViewSource;

			// Axis and needle sources get the same preview, configuration and presenting delegate
			// as the frame source.
			axisTableViewSource = new AxisTableViewSource(radialGauge, (RadialGaugeConfiguration)Configuration, vc => this.PresentViewController(vc, true, null));
			axisTableViewSource.Changed += HandlePropertyChanged;

			needleTableViewSource = new NeedleTableViewSource(radialGauge, (RadialGaugeConfiguration)Configuration, vc => this.PresentViewController(vc, true, null));
			needleTableViewSource.Changed += HandlePropertyChanged;

			// The range source also gets the table view and gauge size, because adding a range
			// reloads the table.
			rangeTableViewSource = new RangeTableViewSource(propertiesTableView, gaugeBackgroundImage.Frame.Size, radialGauge, (RadialGaugeConfiguration)Configuration, vc => this.PresentViewController(vc, true, null));
			rangeTableViewSource.Changed += HandlePropertyChanged;
		}

		public override void ViewWillLayoutSubviews()
		{
			base.ViewWillLayoutSubviews();

			// Read before the old control is removed, so the choice survives the rebuild.
			var selectedSegment = propertySelector != null ? propertySelector.SelectedSegment : 2;

			if (propertySelector != null)
				propertySelector.RemoveFromSuperview();

			// A fresh control is built on every layout pass; it keeps the previous selection,
			// starting at segment 2 (needle) the first time.
			propertySelector = new UISegmentedControl(new string[]
				{
					Strings.FrameConfigurationString,
					Strings.AxisConfigurationString,
					Strings.NeedleConfigurationString,
					Strings.RangeConfigurationString
				})
			{
				// Centred in bottomView and offset by the table's X with 6 points above and below;
				// e.g. bottomView 768 wide, table 600 wide at X 84, gives x = 84 + 84 = 168.
				Frame = new CGRect(new CGPoint((bottomView.Bounds.Width - propertiesTableView.Bounds.Width) / 2.0f + propertiesTableView.Frame.X, 6), new CGSize(propertiesTableView.Bounds.Size.Width, bottomView.Bounds.Size.Height - 12)),
				SelectedSegment = selectedSegment,
				TintColor = new UIColor(red: 0.2f, green: 0.55f, blue: 0.85f, alpha: 1),
				ApportionsSegmentWidthsByContent = true,
			};

			// Picking another segment swaps the table's source.
			propertySelector.ValueChanged += delegate
			{
				setActiveTableViewSource();
			};

			// Called right away so the table matches the selection on every pass, including the
			// first.
			setActiveTableViewSource();

			bottomView.AddSubview(propertySelector);
		}

		private void setActiveTableViewSource()
		{
			// A value outside 0 to 3, such as -1 when nothing is selected, leaves the current
			// source in place; the reload still runs.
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

			// Reloads so the rows come from the newly chosen source.
			propertiesTableView.ReloadData();
		}

		#endregion

		#region SGaugeDesignerViewController

		protected override void SetGaugeFrame(CGRect frame)
		{
			radialGauge.Frame = frame;
		}

		protected override void SetupValueSlider(UISlider slider)
		{
			// The slider takes the configuration's range; not continuous, so ValueChanged fires
			// when the drag ends.
			slider.MinValue = (float)Configuration.MinimumValue;
			slider.MaxValue = (float)Configuration.MaximumValue;
			slider.Continuous = false;

			slider.ValueChanged += delegate 
			{
				radialGauge.CurrentValue = (float)slider.Value; 
			};
		}

		protected override void SetStyleFromTemplate(SGaugeStyle style)
		{
			// Styles of other gauge kinds are ignored and the current style stays.
			if (!(style is SGaugeRadialStyle))
				return;

			((RadialGaugeConfiguration)Configuration).Style = (SGaugeRadialStyle)style;
			// Reloads so the rows show the template's values.
			propertiesTableView.ReloadData();
		}

		protected override void SaveActiveStyleAsTemplate(string templateName)
		{
			// Writes the current style under the given name in the application data directory.
			SGaugeStyleTemplateHelper.SaveRadialTemplate(ApplicationDataDirectory, templateName, ((RadialGaugeConfiguration)Configuration).Style);
		}

		#endregion

		#region Event Handlers

		private void HandlePropertyChanged(object sender, EventArgs e)
		{
			// The preview drops its cached background, so the next drawing shows the new style.
			radialGauge.Deflate();
			radialGauge.SetNeedsDisplay();
		}

		#endregion

		/// <summary>
		/// Base for the property tables: each edit writes to the configuration's style, which the
		/// live gauge view draws, so the preview and the saved settings stay in step.
		/// </summary>
		private abstract partial class GaugeTableViewSource : GaugePropertyTableSource
		{
			/// <summary>
			/// Shared by all four sources; the same preview view the controller redraws.
			/// </summary>
			protected RadialGaugeView radialGauge;
			protected RadialGaugeConfiguration configuration;
			protected Action<UIViewController> presentViewControllerDelegate;

			/// <summary>
			/// Every source receives the same preview, configuration and a delegate that presents a
			/// view controller animated from the designer.
			/// </summary>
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
					// The configuration's style, whose parts the rows edit.
					return configuration.Style;
				}
			}

			/// <summary>
			/// Goes through the base OnChanged; the controller subscribes HandlePropertyChanged to
			/// Changed on all four sources, so every edit redraws the preview.
			/// </summary>
			protected void NotifyChange()
			{
				OnChanged();
			}
		}

		private partial class FrameTableViewSource : GaugeTableViewSource
		{
			/// <summary>
			/// The style value is written first, so the reloaded rows read the new value from the
			/// style.
			/// </summary>
			private void SetStartAngle(float value)
			{
				Style.Frame.AngleStart = value;
				tableView.ReloadData();

				NotifyChange();
			}

			/// <summary>
			/// Same order as SetStartAngle: write the style, reload the rows, then notify so the
			/// preview redraws.
			/// </summary>
			private void SetEndAngle(float value)
			{
				Style.Frame.AngleEnd = value;
				tableView.ReloadData();

				NotifyChange();
			}

			/// <summary>
			/// The colour setters follow the same write, reload and notify order.
			/// </summary>
			private void SetInnerBackgroundColor(UIColor color)
			{
				Style.Frame.InnerBackgroundColor = color;

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetOuterBackgroundColor(UIColor color)
			{
				Style.Frame.OuterBackgroundColor = color;

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetInnerBackgroundBackColor(UIColor color)
			{
				Style.Frame.InnerBackgroundBackColor = color;

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetOuterBackgroundBackColor(UIColor color)
			{
				Style.Frame.OuterBackgroundBackColor = color;

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetBevelColor1(UIColor color)
			{
				Style.Frame.BevelColor1 = color;

				tableView.ReloadData();

				NotifyChange();
			}

			private void SetBevelColor2(UIColor color)
			{
				Style.Frame.BevelColor2 = color;

				tableView.ReloadData();

				NotifyChange();
			}

			/// <summary>
			/// Bevel width and flatness take the value as given; the setters apply no range check.
			/// </summary>
			private void SetBevelWidth(float value)
			{
				Style.Frame.BevelWidth = value;
				tableView.ReloadData();

				NotifyChange();
			}

			private void SetBevelFlatness(float value)
			{
				Style.Frame.BevelFlatness = value;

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

			/// <summary>
			/// A cell whose button fills the content view and runs the given action on tap.
			/// </summary>
			private class ButtonTableViewCell : UITableViewCell
			{
				public const string Identifier = "ButtonCell";
				public const float CellHeight = 40f;

				UIButton button;

				Action buttonClickHandler;

				/// <summary>
				/// Uses the fixed ButtonCell identifier; the caption becomes the button title.
				/// </summary>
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

					// Normal and highlighted states each get their own background image from the
					// design resources.
					button.SetBackgroundImage(new UIImage(WelmeBex.Resources.Design.translucentbutton_png), UIControlState.Normal);
					button.SetBackgroundImage(new UIImage(WelmeBex.Resources.Design.translucentbuttonhilight_png), UIControlState.Highlighted);

					ContentView.AddSubview(button);
					button.TouchUpInside += Button_TouchUpInside;
					this.buttonClickHandler = buttonClickHandler;
				}
                
				public override void LayoutSubviews()
				{
					base.LayoutSubviews();
					// Kept in step with the content view on every layout, so the button always
					// fills the cell.
					button.Frame = ContentView.Bounds;
				}

				void Button_TouchUpInside(object sender, EventArgs e)
				{
					// A null handler makes taps do nothing.
					if (this.buttonClickHandler != null)
					{
						this.buttonClickHandler();
					}
				}

				/// <summary>
				/// Unhooks the tap handler before disposing the button, so the button no longer
				/// calls back into this cell.
				/// </summary>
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
			/// A header cell for one range, with a remove button at the right.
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

					// The background image is stretched with 16-point caps, so its corners keep
					// their shape at any cell size.
					this.BackgroundView = new UIImageView(new UIImage(WelmeBex.Resources.Design.translucentbutton_png).CreateResizableImage(new UIEdgeInsets(16, 16, 16, 16)));

					// Fixed at x 264; the flexible right margin keeps that left offset when the
					// cell's width changes.
					removeRangeButton = new UIButton()
					{
						Frame = new CGRect(264, 6, 28, 28)
					};
					removeRangeButton.TintColor = UIColor.Black;
					// When the named Objective-C class is registered at runtime the icon loads
					// from the bundle path, otherwise from the embedded design resources.
					removeRangeButton.SetImage(ObjCRuntime.Class.GetHandle("OBDService.SViewController") != IntPtr.Zero ? UIImage.FromBundle("/Resources/Design/eliminar_icono") : new UIImage(WelmeBex.Resources.Design.eliminar_icono_png), UIControlState.Normal);

					removeRangeButton.AutosizesSubviews = true;
					removeRangeButton.AutoresizingMask = UIViewAutoresizing.FlexibleRightMargin;

					ContentView.AddSubview(removeRangeButton);
					removeRangeButton.TouchUpInside += RemoveRangeButton_TouchUpInside;
				}

				/// <summary>
				/// Write-only: a non-null action is wrapped so the button hides after it runs,
				/// which makes a header's remove available only once; null clears the action.
				/// </summary>
				public Action RemoveAction
				{
					set
					{
						removeAction = value != null ? () => {
							value();
							removeRangeButton.Hidden = true;
						} : value;
					}
				}

				void RemoveRangeButton_TouchUpInside(object sender, EventArgs e)
				{
					// A tap with no action set does nothing.
					if (removeAction != null)
					{
						removeAction();
					}
				}

				protected override void Dispose(bool disposing)
				{
					base.Dispose(disposing);
					if (disposing)
					{
						// Unhooks and disposes the button and drops the action, so nothing from
						// the header runs afterwards.
						removeRangeButton.TouchUpInside -= RemoveRangeButton_TouchUpInside;
						removeRangeButton.Dispose();
						removeRangeButton = null;
						removeAction = null;
					}
				}
			}
			#endregion

			/// <summary>
			/// Adds a range spanning 90 to 270 in dark grey to the style, whose ranges the gauge
			/// draws.
			/// </summary>
			void addNewRange(UITableView tableView)
			{
				SGaugeRange range = new SGaugeRange();

				range.MinValue = 90;
				range.MaxValue = 270;
				range.Color = UIColor.FromRGB(50, 50, 50);

				// Added to the live style, so the preview and a saved template both pick it up.
				Style.Range.Ranges.Add(range);

				// Reloads so the new range's rows appear in the table.
				tableView.ReloadData();
			}
		}
	}
}
