using System;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Carries a value to the handlers of an event.
	/// </summary>
	public sealed class ValueEventArgs<T> : EventArgs
	{
		/// <summary>
		/// Carries the value.
		/// </summary>
		public ValueEventArgs(T value)
		{
			this.Value = value;
		}

		/// <summary>
		/// The value.
		/// </summary>
		public T Value { get; }
	}
}
