using System;

using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	/// <summary>
	/// A designer's table of a gauge style's properties: one row per property, each showing the
	/// property's value and setting it as the user changes the row's colour, number or switch.
	/// </summary>
	internal abstract class GaugePropertyTableSource : UITableViewSourceStyled
	{
		/// <summary>
		/// The table the rows are shown in.
		/// </summary>
		protected UITableView tableView;

		/// <summary>
		/// Raised when a property has changed.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// The rows, made afresh from the style's values.
		/// </summary>
		protected abstract GaugePropertyRow[] Rows { get; }

		/// <summary>
		/// Presents the screens the rows open (the colour picker).
		/// </summary>
		protected abstract Action<UIViewController> Presenter { get; }

		public override nint RowsInSection(UITableView tableview, nint section)
		{
			this.tableView = tableview;
			return this.Rows.Length;
		}

		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			this.tableView = tableView;
			return this.Rows[indexPath.Row].GetCell(tableView, this.Presenter);
		}

		protected void OnChanged()
		{
			this.Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// A row of a designer's property table: a colour, a number on a slider, a switch or a button.
	/// </summary>
	internal sealed class GaugePropertyRow
	{
		private readonly Func<UITableView, Action<UIViewController>, UITableViewCell> createCell;

		private GaugePropertyRow(Func<UITableView, Action<UIViewController>, UITableViewCell> createCell)
		{
			this.createCell = createCell;
		}

		internal UITableViewCell GetCell(UITableView tableView, Action<UIViewController> presenter)
		{
			return this.createCell(tableView, presenter);
		}

		/// <summary>
		/// A colour: shown in its box and as text, set from the picker or the text.
		/// </summary>
		internal static GaugePropertyRow Color(string caption, UIColor value, Action<UIColor> setValue)
		{
			return new GaugePropertyRow((tableView, presenter) => new ColorPickerTableViewCell(tableView, presenter) { Caption = caption, SelectedColor = value, ColorChangedHander = setValue });
		}

		/// <summary>
		/// A number between minimum and maximum, shown with the given decimals.
		/// </summary>
		internal static GaugePropertyRow Number(string caption, float minimum, float maximum, int decimals, float value, Action<float> setValue)
		{
			return new GaugePropertyRow((tableView, presenter) => new SliderTableViewCell(tableView)
			{
				Caption = caption,
				MinValue = minimum,
				MaxValue = maximum,
				NumberOfDecimals = decimals,
				Value = value,
				ValueChangedHander = setValue,
			});
		}

		/// <summary>
		/// An on/off switch.
		/// </summary>
		internal static GaugePropertyRow Switch(string caption, bool value, Action<bool> setValue)
		{
			return new GaugePropertyRow((tableView, presenter) => new BooleanTableViewCell { Caption = caption, Value = value, ValueChangedHander = setValue });
		}

		/// <summary>
		/// The rows of a frame style's background colours and bevel, each set through its setter.
		/// </summary>
		internal static GaugePropertyRow[] FrameRows(SGaugeFrameStyle frame, Action<UIColor> setInnerBackgroundColor, Action<UIColor> setOuterBackgroundColor,
			Action<UIColor> setInnerBackgroundBackColor, Action<UIColor> setOuterBackgroundBackColor, Action<UIColor> setBevelColor1, Action<UIColor> setBevelColor2,
			Action<float> setBevelWidth, Action<float> setBevelFlatness)
		{
			return new[]
			{
				Color("Inner Background", frame.InnerBackgroundColor, setInnerBackgroundColor),
				Color("Outer Background", frame.OuterBackgroundColor, setOuterBackgroundColor),
				Color("Inner Back Color", frame.InnerBackgroundBackColor, setInnerBackgroundBackColor),
				Color("Outer Back Color", frame.OuterBackgroundBackColor, setOuterBackgroundBackColor),
				Color("Bevel Color 1", frame.BevelColor1, setBevelColor1),
				Color("Bevel Color 2", frame.BevelColor2, setBevelColor2),
				Number("Bevel Width", 0, 50, 1, frame.BevelWidth, setBevelWidth),
				Number("Bevel Flatness", 0, 1, 2, frame.BevelFlatness, setBevelFlatness),
			};
		}

		/// <summary>
		/// A row of its own kind.
		/// </summary>
		internal static GaugePropertyRow Cell(Func<UITableViewCell> createCell)
		{
			return new GaugePropertyRow((tableView, presenter) => createCell());
		}
	}
}
