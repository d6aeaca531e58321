/*
 * UIButton subclass that adds only a public static ButtonWidthIncrease field.
 */
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    internal class RightPaddedButton : UIButton
    {
        public static float ButtonWidthIncrease;

        public RightPaddedButton()
            : base()
        {
        }
    }
}
