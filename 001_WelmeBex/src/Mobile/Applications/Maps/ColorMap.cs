using WelmeBex.Mobile.Applications.Components.Controls;
using UIKit;

namespace WelmeBex.Mobile.Applications.Maps
{
    /// <summary>
    /// Class ColorMap.
    /// </summary>
    internal static class ColorMap
    {
        /// <summary>
        /// Array of colors to cycle through for new gauges.
        /// </summary>
        internal static readonly UIColor[] Colors = 
        {
            AppController.LightBlue,
            AppController.Lime,
            AppController.LightGreen,
            UIColor.White,
            UIColor.Brown,
            AppController.LightPurple,
            UIColor.White,
            AppController.Orange,
            UIColor.White,
            AppController.Gold,
            AppController.Red,
        };
    }
}
