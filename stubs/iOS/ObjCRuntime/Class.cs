// Stand-in of iOS's ObjCRuntime.Class (host): the Objective-C classes; the host registers none.
using System;

namespace ObjCRuntime
{
	/// <summary>
	/// Objective-C classes by name.
	/// </summary>
	public static class Class
	{
		/// <summary>
		/// The handle of the named class: none (zero), as the host has no Objective-C runtime.
		/// </summary>
		public static IntPtr GetHandle(string name)
		{
			return IntPtr.Zero;
		}
	}
}
