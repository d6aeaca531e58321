// Stand-in of iOS's Foundation.OutletAttribute (host): marks a property that a nib connects to a view.
using System;

namespace Foundation
{
	/// <summary>
	/// Marks a property a nib fills with one of its views.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class OutletAttribute : Attribute
	{
	}
}
