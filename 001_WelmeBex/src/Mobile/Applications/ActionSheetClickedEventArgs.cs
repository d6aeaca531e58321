using System;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The button of an <see cref="ActionSheet"/> that was tapped.
	/// </summary>
	public class ActionSheetClickedEventArgs : EventArgs
	{
		/// <summary>
		/// The button tapped.
		/// </summary>
		public ActionSheetButton Button { get; }

		internal ActionSheetClickedEventArgs(ActionSheetButton button)
		{
			this.Button = button;
		}
	}
}
