/*
 * A StyledMultilineElement with a write-only MinHeight property; setting it changes none of the
 * element's state.
 */
using System;
using Foundation;
using UIKit;
using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
    public class StyleAppearanceMultilineElement : StyledMultilineElement
    {
        public System.nfloat MinHeight
        {
            set
            {
            }
        }
    }
}
