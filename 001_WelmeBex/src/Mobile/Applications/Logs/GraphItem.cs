using System.Collections.Generic;
using OxyPlot;
using WelmeBex.Graphing;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// One graphed parameter: how it is shown and its latest value.
	/// </summary>
	class GraphItem
	{
		/// <summary>
		/// Creates the item of a parameter, labelled with its name and units, drawn as a line on the left axis.
		/// </summary>
		internal GraphItem(PID pid, OxyColor color)
		{
			this.Pid = pid;
			this.Label = pid.LabelForUnits(UnitSystem.Metric);
			this.Color = color;
			this.ItemType = GraphItemType.Line;
			this.YAxisPosition = YAxisPosition.Left;
		}

		/// <summary>
		/// The parameter graphed.
		/// </summary>
		internal PID Pid { get; private set; }

		/// <summary>
		/// The label of the series.
		/// </summary>
		internal string Label { get; set; }

		/// <summary>
		/// Whether the item is left off the graphs.
		/// </summary>
		internal bool Hide { get; set; }

		/// <summary>
		/// How the item is shown.
		/// </summary>
		internal GraphItemType ItemType { get; set; }

		/// <summary>
		/// The colour of its line.
		/// </summary>
		internal OxyColor Color { get; set; }

		/// <summary>
		/// The side of its Y axis.
		/// </summary>
		internal YAxisPosition YAxisPosition { get; set; }

		/// <summary>
		/// The name of the colour palette of its axis' series (in the configuration's palettes); null for none.
		/// </summary>
		internal string PidPalette { get; set; }

		/// <summary>
		/// The collection the item comes from and the parameter: ("PID", the parameter).
		/// </summary>
		internal KeyValuePair<string, object> CollectionKeyValuePair
		{
			get { return new KeyValuePair<string, object>("PID", this.Pid); }
		}

		/// <summary>
		/// The parameter's latest value while graphs are fed; NaN before the first (a gap in the line).
		/// </summary>
		internal double RawValue
		{
			get { return PIDOperation.Instance.LatestValue(this.Pid); }
		}

		/// <summary>
		/// A copy of the item.
		/// </summary>
		internal GraphItem Clone()
		{
			return (GraphItem)this.MemberwiseClone();
		}
	}
}
