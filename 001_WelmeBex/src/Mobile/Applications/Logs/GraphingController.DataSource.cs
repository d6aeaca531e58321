using System.Collections;
using System.Collections.Generic;
using OxyPlot;

namespace WelmeBex.Mobile.Applications.Logs
{
	public partial class GraphingController
	{
		/// <summary>
		/// The points of the data source, oldest first.
		/// </summary>
		private partial class OxyGraphDataSource
		{
			/// <summary>
			/// Enumerates the points, oldest first.
			/// </summary>
			public IEnumerator<DataPoint> GetEnumerator()
			{
				return dataPoints.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}
	}
}
