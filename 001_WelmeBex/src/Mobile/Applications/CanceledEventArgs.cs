using System;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Tells whether the user canceled a choice; a handler may still cancel it.
	/// </summary>
	public class CanceledEventArgs : EventArgs
	{
		/// <summary>
		/// The user canceled.
		/// </summary>
		public CanceledEventArgs() : this(true)
		{
		}

		/// <summary>
		/// The user canceled, or made the choice.
		/// </summary>
		public CanceledEventArgs(bool canceled)
		{
			this.Canceled = canceled;
		}

		/// <summary>
		/// Whether the choice is canceled.
		/// </summary>
		public bool Canceled { get; set; }
	}
}
