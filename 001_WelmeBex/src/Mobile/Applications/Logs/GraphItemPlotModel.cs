/*
 * A zooming and panning plot model tagged with the number of the graph it belongs to, fixed at
 * construction because the setter is private.
 */
using OxyPlot;

namespace WelmeBex.Mobile.Applications.Logs
{
	partial class GraphItemPlotModel : ZoomingPanningPlot
	{
		int graphNumber;

		internal GraphItemPlotModel(int graphNumber)
        {
            GraphNumber = graphNumber;
        }

        internal int GraphNumber
        {
            get
            {
                return graphNumber;
            }
            private set
            {
                graphNumber = value;
            }
        }
    }
}
