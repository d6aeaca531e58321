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
	}
}
