using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public class StyledDisableImageStringElement : StyledImageStringElement
    {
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
