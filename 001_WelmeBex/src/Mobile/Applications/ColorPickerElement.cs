/*
 * A MonoTouch.Dialog element with a private handler for colour-button taps.
 */
using Foundation;
using UIKit;
using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	public class ColorPickerElement : Element
	{
		
		private void tapColorButton (UITapGestureRecognizer sender)
		{
        }
	}
}
