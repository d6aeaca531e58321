// Stand-in of iOS's Foundation.OutletAttribute (host): marks a property a nib connects to one of its views.
using System;

namespace Foundation
{
	/// <summary>
	/// Marks a property that a nib or storyboard sets to one of its views (the host loads no nibs; WatchKit's
	/// stand-in sets those of the watch's storyboard).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class OutletAttribute : Attribute
	{
	}
}
