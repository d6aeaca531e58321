using System.Collections;
using OxyPlot.Series;

namespace WelmeBex.Graphing
{
	/// <summary>
	/// A line series drawn from a graph data source, in the source's colour.
	/// </summary>
	public class FunctionSeries : LineSeries
	{
		/// <summary>
		/// Creates the series of the source's points (the source enumerates them), with its title.
		/// </summary>
		public FunctionSeries(GraphDataSource dataSource, string title)
		{
			this.DataSource = dataSource;
			this.ItemsSource = dataSource as IEnumerable;
			this.Title = title;
			this.Color = dataSource.Color;
		}

		/// <summary>
		/// Where the series' points come from.
		/// </summary>
		public GraphDataSource DataSource { get; private set; }
	}
}
