/*
 * Names a fixed set of UIKit colors for the app to share. Navy, OrangeRed and YellowGreen are
 * built from 0–255 RGB components, and the rest return UIKit's named system colors.
 */
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public static class ColorPallete
    {
        public static UIColor Orange { get { return UIColor.Orange; } }
        public static UIColor White { get { return UIColor.White; } }
        public static UIColor Red { get { return UIColor.Red; } }
        /// <summary>
        /// UIColor.FromRGB takes byte components 0–255, here 255, 69, 0.
        /// </summary>
        public static UIColor OrangeRed { get { return UIColor.FromRGB(255, 69, 0); } }
        public static UIColor Yellow { get { return UIColor.Yellow; } }
        public static UIColor YellowGreen { get { return UIColor.FromRGB(154, 205, 50); } }
        public static UIColor Green { get { return UIColor.Green; } }
        public static UIColor Blue { get { return UIColor.Blue; } }
        public static UIColor Navy { get { return UIColor.FromRGB(0, 0, 128); } }
        public static UIColor Gray { get { return UIColor.Gray; } }
        public static UIColor Black { get { return UIColor.Black; } }
        /// <summary>
        /// WhiteSmoke returns the same system white as White, so the two are interchangeable on
        /// screen.
        /// </summary>
        public static UIColor WhiteSmoke { get { return UIColor.White; } }
        public static UIColor Silver { get { return UIColor.LightGray; } }
        public static UIColor RoyalBlue { get { return UIColor.Blue; } }
        public static UIColor Tomato { get { return UIColor.Red; } }
        /// <summary>
        /// UIColor.Clear is fully transparent, so views using it show whatever lies behind them.
        /// </summary>
        public static UIColor Transparent { get { return UIColor.Clear; } }
    }
}
