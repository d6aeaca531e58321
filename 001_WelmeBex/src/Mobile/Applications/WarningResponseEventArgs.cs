using System;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Tells which button closed a warning.
	/// </summary>
	public class WarningResponseEventArgs : EventArgs
	{
		/// <summary>
		/// The warning was closed with the button of this title.
		/// </summary>
		public WarningResponseEventArgs(string buttonTextPressed)
		{
			this.ButtonTextPressed = buttonTextPressed;
		}

		/// <summary>
		/// The title of the button tapped.
		/// </summary>
		public string ButtonTextPressed { get; }
	}
}
