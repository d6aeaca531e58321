// Stand-in of iOS's UIKit.IUILayoutSupport (host): how far the bars reach into a view.
using System;

namespace UIKit
{
	/// <summary>
	/// The extent of the bars over a controller's view.
	/// </summary>
	public interface IUILayoutSupport
	{
		/// <summary>
		/// How far the bars reach, in points.
		/// </summary>
		nfloat Length { get; }
	}
}
