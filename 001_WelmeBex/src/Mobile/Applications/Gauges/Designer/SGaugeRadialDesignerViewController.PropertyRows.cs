/*
 * Supplies the radial designer's two template lists and the rows of its frame, axis, needle and
 * range tables. Each table's Rows getter builds a new array from the style's current values
 * whenever the table asks for a count or a cell, and each row's setter writes straight into the
 * style. The axis, needle and range setters are wrapped by change, so every edit is followed by
 * NotifyChange. The range table also adds and removes ranges, reloading its table so that the rows
 * follow the style's list of ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CoreGraphics;
using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	partial class SGaugeRadialDesignerViewController
	{
		/// <summary>
		/// The designer of the radial gauge configuration's style.
		/// </summary>
		public SGaugeRadialDesignerViewController(RadialGaugeConfiguration configuration, UIColor backgroundColor)
			: base(configuration, backgroundColor)
		{
		}

		protected override IList<SGaugeTemplate> GetBuiltInTemplates()
		{
			return SGaugeTemplate.BuiltInRadialGaugeTemplates;
		}

		protected override IList<SGaugeTemplate> GetUserTemplates()
		{
			return SGaugeStyleTemplateHelper.LoadRadialTemplates(ApplicationDataDirectory);
		}

		private abstract partial class GaugeTableViewSource
		{
			protected override Action<UIViewController> Presenter
			{
				get { return presentViewControllerDelegate; }
			}

			/// <summary>
			/// Sets a value of the style, then tells of the change.
			/// </summary>
			protected Action<T> change<T>(Action<T> setValue)
			{
				// The returned setter writes the value first and calls NotifyChange after, so
				// whatever NotifyChange triggers already sees the new value.
				return value =>
				{
					setValue(value);
					NotifyChange();
				};
			}
		}

		private partial class FrameTableViewSource
		{
			public FrameTableViewSource(RadialGaugeView radialGauge, RadialGaugeConfiguration configuration, Action<UIViewController> presentViewControllerDelegate)
				: base(radialGauge, configuration, presentViewControllerDelegate)
			{
			}

			protected override GaugePropertyRow[] Rows
			{
				get
				{
					SGaugeRadialFrameStyle frame = Style.Frame;
					// The two angle rows (0 to 720, no decimals) come before the eight shared
					// frame rows, giving ten rows in all.
					return new[]
					{
						GaugePropertyRow.Number("Start Angle", 0, 720, 0, frame.AngleStart, SetStartAngle),
						GaugePropertyRow.Number("End Angle", 0, 720, 0, frame.AngleEnd, SetEndAngle),
					}.Concat(GaugePropertyRow.FrameRows(frame, SetInnerBackgroundColor, SetOuterBackgroundColor, SetInnerBackgroundBackColor, SetOuterBackgroundBackColor,
						SetBevelColor1, SetBevelColor2, SetBevelWidth, SetBevelFlatness)).ToArray();
				}
			}
		}

		private partial class AxisTableViewSource
		{
			public AxisTableViewSource(RadialGaugeView radialGauge, RadialGaugeConfiguration configuration, Action<UIViewController> presentViewControllerDelegate)
				: base(radialGauge, configuration, presentViewControllerDelegate)
			{
			}

			protected override GaugePropertyRow[] Rows
			{
				get
				{
					SGaugeAxisStyle axis = Style.Axis;
					// Nine rows. Each lambda writes into the axis object fetched when this array
					// was built, and Style.Axis is fetched again on the next build.
					return new[]
					{
						GaugePropertyRow.Number("Major Tick Width", 0, 20, 1, axis.MajorTicks.Width, change<float>(value => axis.MajorTicks.Width = value)),
						GaugePropertyRow.Number("Major Tick Length", 0, 100, 1, axis.MajorTicks.Length, change<float>(value => axis.MajorTicks.Length = value)),
						GaugePropertyRow.Number("Minor Tick Width", 0, 20, 1, axis.MinorTicks.Width, change<float>(value => axis.MinorTicks.Width = value)),
						GaugePropertyRow.Number("Minor Tick Length", 0, 100, 1, axis.MinorTicks.Length, change<float>(value => axis.MinorTicks.Length = value)),
						GaugePropertyRow.Switch("Labels", axis.TickLabels.Visible, change<bool>(value => axis.TickLabels.Visible = value)),
						GaugePropertyRow.Number("Label Size", 0, 3, 2, axis.TickLabels.FontScale, change<float>(value => axis.TickLabels.FontScale = value)),
						GaugePropertyRow.Number("Label Offset", 0, 100, 1, axis.TickLabels.OffsetFromTickline, change<float>(value => axis.TickLabels.OffsetFromTickline = value)),
						GaugePropertyRow.Number("Baseline Position", 0, 100, 1, axis.Baseline.Position, change<float>(value => axis.Baseline.Position = value)),
						GaugePropertyRow.Number("Baseline Width", 0, 20, 1, axis.Baseline.Width, change<float>(value => axis.Baseline.Width = value)),
					};
				}
			}
		}

		private partial class NeedleTableViewSource
		{
			public NeedleTableViewSource(RadialGaugeView radialGauge, RadialGaugeConfiguration configuration, Action<UIViewController> presentViewControllerDelegate)
				: base(radialGauge, configuration, presentViewControllerDelegate)
			{
			}

			protected override GaugePropertyRow[] Rows
			{
				get
				{
					SGaugeRadialNeedleStyle needle = Style.Needle;
					return new[]
					{
						GaugePropertyRow.Switch("Needle", needle.Visible, change<bool>(value => needle.Visible = value)),
						GaugePropertyRow.Number("Length", 0, 200, 1, needle.Length, change<float>(value => needle.Length = value)),
						GaugePropertyRow.Number("Width", 0, 50, 1, needle.Width, change<float>(value => needle.Width = value)),
						GaugePropertyRow.Number("Starting Length", 0, 100, 1, needle.StartingLength, change<float>(value => needle.StartingLength = value)),
						GaugePropertyRow.Number("Border Width", 0, 20, 1, needle.BorderWidth, change<float>(value => needle.BorderWidth = value)),
						GaugePropertyRow.Number("Knob Radius", 0, 50, 1, needle.KnobRadius, change<float>(value => needle.KnobRadius = value)),
						GaugePropertyRow.Number("Knob Border Width", 0, 20, 1, needle.KnobBorderWidth, change<float>(value => needle.KnobBorderWidth = value)),
					};
				}
			}
		}

		private partial class RangeTableViewSource
		{
			public RangeTableViewSource(UITableView tableView, CGSize gaugeSize, RadialGaugeView radialGauge, RadialGaugeConfiguration configuration, Action<UIViewController> presentViewControllerDelegate)
				: base(radialGauge, configuration, presentViewControllerDelegate)
			{
				// The base class records the table only in RowsInSection and GetCell. Storing it
				// here lets the Add Range button and removeRange reach the table from the start.
				this.tableView = tableView;
			}

			/// <summary>
			/// Per range: its header with the remove button, its start, end and colour; then the Add Range button.
			/// </summary>
			protected override GaugePropertyRow[] Rows
			{
				get
				{
					List<GaugePropertyRow> rows = new List<GaugePropertyRow>();
					// Every range's start and end slider is bounded by the configuration's value
					// range. For example, with the designer's gauge from 0 to 100, each slider
					// runs from 0 to 100 with one decimal.
					float minimum = (float)configuration.MinimumValue;
					float maximum = (float)configuration.MaximumValue;
					int number = 0;
					foreach (SGaugeRange range in Style.Range.Ranges)
					{
						// Captions count from 1 in list order, giving four rows per range plus the
						// Add Range row. Two ranges, for example, give nine rows: Range 1's
						// header, start, end and colour, then Range 2's four, then Add Range.
						string caption = "Range " + ++number;
						rows.Add(GaugePropertyRow.Cell(() =>
						{
							// Each foreach iteration has its own range variable, so the header's
							// remove action takes out the range it heads, not the last one in the
							// list.
							RangeHeaderTableViewCell header = new RangeHeaderTableViewCell { RemoveAction = () => removeRange(range) };
							header.TextLabel.Text = caption;
							return header;
						}));
						rows.Add(GaugePropertyRow.Number(caption + " Start", minimum, maximum, 1, range.MinValue, change<float>(value => range.MinValue = value)));
						rows.Add(GaugePropertyRow.Number(caption + " End", minimum, maximum, 1, range.MaxValue, change<float>(value => range.MaxValue = value)));
						rows.Add(GaugePropertyRow.Color(caption + " Color", range.Color, change<UIColor>(value => range.Color = value)));
					}
					// The Add Range row always comes last, so with no ranges it is the table's
					// only row.
					rows.Add(GaugePropertyRow.Cell(() => new ButtonTableViewCell("Add Range", () =>
					{
						addNewRange(tableView);
						NotifyChange();
					})));
					return rows.ToArray();
				}
			}

			void removeRange(SGaugeRange range)
			{
				// Removing the range and reloading makes the table rebuild its rows from the
				// style. The removed range's four rows disappear, and the ranges after it are
				// renumbered one lower before NotifyChange reports the edit.
				Style.Range.Ranges.Remove(range);
				tableView.ReloadData();
				NotifyChange();
			}
		}
	}
}
