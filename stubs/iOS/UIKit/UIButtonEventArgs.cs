// Stand-in of iOS's UIKit.UIButtonEventArgs (host): which button of an alert view or action sheet was tapped.
using System;

namespace UIKit
{
	/// <summary>
	/// The index of the button tapped.
	/// </summary>
	public class UIButtonEventArgs : EventArgs
	{
		/// <summary>
		/// Creates the event data.
		/// </summary>
		public UIButtonEventArgs(nint buttonIndex)
		{
			ButtonIndex = buttonIndex;
		}

		/// <summary>
		/// The index of the button tapped.
		/// </summary>
		public nint ButtonIndex { get; set; }
	}
}
