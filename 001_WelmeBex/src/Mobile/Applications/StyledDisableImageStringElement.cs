using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public class StyledDisableImageStringElement : StyledImageStringElement
    {
        /// <summary>
        /// The row with its caption, image and the action run when it is tapped.
        /// </summary>
        public StyledDisableImageStringElement(string caption, string imageName, System.Action tapped)
            : base(caption, imageName, tapped)
        {
        }

        /// <summary>
        /// Write-only flag meant to switch the row and its image between enabled and disabled
        /// looks.
        /// </summary>
        public bool Enabled
        {
            set
            {
            }
        }
    }
}
