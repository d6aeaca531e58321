// Stand-in of iOS's Foundation.ActionAttribute (host): marks a method a nib or storyboard connects to a control.
using System;

namespace Foundation
{
	/// <summary>
	/// Marks a method that a nib or storyboard calls when a control is used, by its selector (WatchKit's stand-in
	/// calls those of the watch's storyboard).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ActionAttribute : Attribute
	{
		/// <summary>
		/// The action with the given selector (e.g. "buttonTapped:").
		/// </summary>
		public ActionAttribute(string selector)
		{
			Selector = selector;
		}

		/// <summary>
		/// The selector.
		/// </summary>
		public string Selector { get; private set; }
	}
}
