/*
 * A UIButton showing a localized title beside a keyboard icon and a down arrow, whose image
 * follows AppDelegate.DarkMode. Both constructors run init, which styles the title and adds the
 * two image views. SetShowDismiss toggles the arrow, and Dispose tears both image views down
 * before the base dispose.
 */
using System;

using UIKit;
using CoreGraphics;
using WelmeBex.Mobile.Resources;

namespace WelmeBex.Mobile.Applications
{
	public class KeyboardButton : UIButton
	{
		UIImageView keyboard;
		UIImageView arrow;

		public KeyboardButton (CGRect frame) : base()
		{
			this.Frame = frame;

			init ();
		}

		/// <summary>
		/// Built around an existing native handle, and it runs the same init as the frame
		/// constructor, so the icon and arrow subviews are created in both paths.
		/// </summary>
		public KeyboardButton(nint handle) : base((IntPtr)handle) //weird stupid iOS stuff
		{
			init ();
		}

		/// <summary>
		/// Passing true hides the arrow; the keyboard icon stays visible either way.
		/// </summary>
		public void SetShowDismiss (bool value)
		{
			arrow.Hidden = value;
		}

		void init ()
		{
			this.BackgroundColor = UIColor.FromRGBA (0, 122f / 255f, 1f, 0.1f);
			this.TitleLabel.TextAlignment = UITextAlignment.Center;
			this.TitleLabel.LineBreakMode = UILineBreakMode.TailTruncation;
			this.SetTitle (RS.KeyboardButton_Title, UIControlState.Normal);
			this.TitleLabel.TextColor = ThemeManager.DorsaRioBlue;

			// Both icons sit at fixed positions in the button's own coordinates, so they do not
			// move when the frame changes size.
			keyboard = new UIImageView (new CGRect (5,10,24,15));
			arrow = new UIImageView (new CGRect (36,11,12,15));
			keyboard.Image = UIImage.FromFileUncached ("keyboardIcon2x.png");
			arrow.Image =UIImage.FromFileUncached (AppDelegate.DarkMode ? "downArrowWhite.png" : "downArrowDark.png");

			this.AddSubviews (new UIView[]{ keyboard, arrow });

			SetContentHuggingPriority ((float)UILayoutPriority.DefaultHigh, UILayoutConstraintAxis.Horizontal);
			SetContentHuggingPriority ((float)UILayoutPriority.DefaultHigh, UILayoutConstraintAxis.Vertical);
		}

		/// <summary>
		/// Dereferences keyboard and arrow without checks, so it relies on init having run; the
		/// images are cleared and the views removed and disposed before the base class disposes.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			this.SetTitle ("", UIControlState.Normal);
			this.TitleLabel.Text = "";
			keyboard.Image = null;
			arrow.Image = null;
			this.keyboard.RemoveFromSuperview ();
			this.arrow.RemoveFromSuperview ();
			this.keyboard.Dispose ();
			this.arrow.Dispose ();
			base.Dispose (disposing);
		}
	}
}
