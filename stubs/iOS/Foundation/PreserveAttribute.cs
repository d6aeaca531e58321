// Stand-in of iOS's Foundation.PreserveAttribute (host): keeps a member from being linked away.
using System;

namespace Foundation
{
	/// <summary>
	/// Marks a member the linker must keep (nothing is linked away here).
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
	}
}
