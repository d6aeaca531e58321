using System;
using Foundation;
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

		/// <summary>
		/// Draws the user's eye to the button: it flashes (selected, then not) the given number of times, a
		/// quarter of a second each way, then completed (may be null) runs.
		/// </summary>
		public void Blink(int times, Action completed)
		{
			int flips = times * 2;
			NSTimer.CreateRepeatingScheduledTimer(0.25, timer =>
			{
				Selected = !Selected;
				if (--flips > 0)
					return;
				timer.Invalidate();
				if (completed != null)
					completed();
			});
		}

		#endregion
	}
}
