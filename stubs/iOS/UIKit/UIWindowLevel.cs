// Stand-in of iOS's UIKit.UIWindowLevel (host): the stacking levels of windows.
using System;

namespace UIKit
{
	/// <summary>
	/// Levels at which windows stack.
	/// </summary>
	public static class UIWindowLevel
	{
		/// <summary>
		/// The level of the app's windows.
		/// </summary>
		public static readonly nfloat Normal = 0;
	}
}
