// Stand-in of iOS's Foundation.NSObject (host): the base of every native-backed class.
using System;

namespace Foundation
{
	/// <summary>
	/// Base class of the objects that stand for native ones.
	/// </summary>
	public class NSObject : IDisposable
	{
		/// <summary>
		/// Releases the object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases what the subclass holds.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
