using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Custom button whose SetTitle also resizes it to fit the new text.
	/// </summary>
	public sealed class ToolbarButton : UIButton
	{
		#region Construction

		public ToolbarButton(IntPtr handle) : base(handle)
		{
		}

		public ToolbarButton(string text) : base(UIButtonType.Custom)
		{
			SetTitle(text);
		}

		#endregion

		#region Public Methods

		public void SetTitle(string text)
		{
			SetTitle(text, UIControlState.Normal);
			// Resizes after each title change so a longer title like "Disconnect" is not clipped.
			SizeToFit();
		}

		#endregion
	}
}
