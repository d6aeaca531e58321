using System.Collections.Generic;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// A queue that its users lock on while they change or read it from several threads.
	/// </summary>
	public class LockableQueue<T> : Queue<T>
	{
	}
}
