using System;

#if __UNIFIED__
using Foundation;
using UIKit;
#endif

using WelmeBex.Mobile.Applications.Logs;

namespace WelmeBex.Mobile.Applications.Logs
{
	internal class GraphViewEventArgs : EventArgs
	{
		internal GraphViewEventArgs (GraphView graphView)
		{
			GraphView = graphView;
		}

		internal GraphView GraphView {
			get;
			private set;
		}

		/// <summary>
		/// Arguments of a touch whose place is set by the handler (X and Y start at 0).
		/// </summary>
		internal GraphViewEventArgs ()
		{
		}

		/// <summary>
		/// Where the touch was, in the graph view's coordinates.
		/// </summary>
		internal nfloat X { get; set; }

		/// <summary>
		/// Where the touch was, in the graph view's coordinates.
		/// </summary>
		internal nfloat Y { get; set; }
	}
}
