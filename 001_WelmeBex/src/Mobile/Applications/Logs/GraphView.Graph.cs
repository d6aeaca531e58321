using System;
using System.Linq;
using OxyPlot;
using OxyPlot.Xamarin.iOS;
using UIKit;
using WelmeBex.Graphing;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// The graph's kind, plot and values, as the graphing screen builds and feeds it.
	/// </summary>
	partial class GraphView
	{
		static int graphCount;
		readonly GraphType[] graphTypes;
		int nextSeries;
		nfloat pinchStartScale;

		/// <summary>
		/// Creates a graph of the given kinds (one per series; an intersection has all the items' series).
		/// </summary>
		internal GraphView(GraphType[] graphTypes, GraphSettings graphSettings, bool intersection)
		{
			this.graphTypes = graphTypes;
			this.Model = new GraphItemPlotModel(++graphCount);
			this.AddGestureRecognizer(new UILongPressGestureRecognizer(this.LongPressHandler));
		}

		/// <summary>
		/// Creates a graph of one kind.
		/// </summary>
		internal GraphView(GraphType graphType, GraphSettings graphSettings) : this(new[] { graphType }, graphSettings, false)
		{
		}

		/// <summary>
		/// The view that shows the plot (the graph itself).
		/// </summary>
		internal PlotView PlotView
		{
			get { return this; }
		}

		/// <summary>
		/// The plot the graph shows.
		/// </summary>
		internal object DataContext
		{
			get { return this.Model; }
		}

		/// <summary>
		/// The graph's kind (of its first series).
		/// </summary>
		internal GraphType GraphType
		{
			get { return this.graphTypes.Length == 0 ? GraphType.Line : this.graphTypes[0]; }
		}

		/// <summary>
		/// The rows and columns the graphs are laid out in.
		/// </summary>
		internal GraphLayout GraphLayout { get; set; }

		/// <summary>
		/// What the graph shows as its value: a gauge shows the item with this label.
		/// </summary>
		internal string DisplayValue { get; set; }

		/// <summary>
		/// The gauge's value, shown as the plot's subtitle.
		/// </summary>
		internal string PrimaryValue
		{
			set { this.Model.Subtitle = value; }
		}

		/// <summary>
		/// The gauge's label, shown as the plot's title.
		/// </summary>
		internal string PrimaryLabel
		{
			set { this.Model.Title = value; }
		}

		/// <summary>
		/// The units of the graph's value: the title of its Y axis.
		/// </summary>
		internal string PrimaryUnits
		{
			get
			{
				var yAxis = ((GraphItemPlotModel)this.Model).YAxis;
				return yAxis == null ? null : yAxis.Title;
			}
		}

		/// <summary>
		/// Adds a value to the next series: values arrive one per series, in the order of the series.
		/// </summary>
		internal void AddValue(double value)
		{
			var series = this.Model.Series.OfType<FunctionSeries>().ToArray();
			if (series.Length == 0)
			{
				return;
			}
			series[this.nextSeries % series.Length].DataSource.AddValue(value);
			this.nextSeries = (this.nextSeries + 1) % series.Length;
			this.Model.InvalidatePlot(true);
		}

		/// <summary>
		/// Removes all values from the graph.
		/// </summary>
		internal void Clear()
		{
			foreach (var series in this.Model.Series.OfType<FunctionSeries>())
			{
				series.DataSource.Clear();
			}
			this.nextSeries = 0;
			this.Model.InvalidatePlot(true);
		}

		/// <summary>
		/// Puts the graph into the parent view, the given distances from its left, top and right edges, with
		/// the given height.
		/// </summary>
		internal void Dock(UIView parent, nfloat left, nfloat top, nfloat right, nfloat height)
		{
			this.Frame = new CoreGraphics.CGRect(left, top, parent.Bounds.Width - left - right, height);
			parent.AddSubview(this);
		}

		void startZooming()
		{
			this.pinchStartScale = this.pinchGestureRecognizer.Scale;
		}

		/// <summary>
		/// Zooms the axes by how far the pinch has gone since it began.
		/// </summary>
		void updateZooming()
		{
			nfloat scale = this.pinchGestureRecognizer.Scale;
			if (this.pinchStartScale > 0 && scale > 0)
			{
				foreach (var axis in this.Model.Axes)
				{
					axis.ZoomAtCenter(scale / this.pinchStartScale);
				}
				this.pinchStartScale = scale;
				this.Model.InvalidatePlot(false);
			}
		}
	}
}
