/*
 * Holds app-wide colors and styles in static fields and applies UIAppearance settings at startup.
 * Initialize sets DorsaRioBlue and then, depending on AppDelegate.DarkMode, either applies the
 * Dark appearance or only gives the navigation bar a white tint. Fields without initializers keep
 * null or default values until other code assigns them.
 */
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public static class ThemeManager
	{
		/// <summary>
		/// Readers get null before Initialize runs; General.DorsaRioBlue has the value from type
		/// load.
		/// </summary>
		public static UIColor DorsaRioBlue;

		public static void Initialize()
		{
			DorsaRioBlue = UIColor.FromRGB(9f/255, 72f/255, 137f/255);

			if (AppDelegate.DarkMode) {
				Dark.Apply ();
			} else {
				UINavigationBar.Appearance.TintColor = UIColor.White;
			}
		}

		public static class MainPage
		{
			public static UIColor BackgroundColor;
			public static UIColor BackgroundColor2;
			public static UIColor GridLineColor = UIColor.LightGray;
			public static UIColor BarTextColor = UIColor.White;
			public static UIColor TextColor;
			public static UIStatusBarStyle StatusBarStyle;
		}

		public static class NavigationBar
		{
			public static UIBarStyle Style;
		}

		public static class General
		{
			public static UIColor RedCellText = UIColor.Red;
			/// <summary>
			/// Same RGB as the DorsaRioBlue set in Initialize, but available without calling it.
			/// </summary>
			public static UIColor DorsaRioBlue =  UIColor.FromRGB(9f/255, 72f/255, 137f/255);
		}

		public static class Dark
		{
			/// <summary>
			/// Appearance proxies affect only views created afterwards, so this must run before the
			/// UI is built; every listed view type gets the same dark gray background, RGB 28, 28,
			/// 30.
			/// </summary>
			public static void Apply()
			{
				UIView.Appearance.BackgroundColor = UIColor.FromRGB (28, 28, 30);
				UIScrollView.Appearance.BackgroundColor = UIColor.FromRGB (28, 28, 30);
				UITableView.Appearance.BackgroundColor = UIColor.FromRGB (28, 28, 30);
				UITableViewCell.Appearance.BackgroundColor = UIColor.FromRGB (28, 28, 30);
				UITextView.Appearance.BackgroundColor = UIColor.FromRGB (28, 28, 30);
				UILabel.Appearance.BackgroundColor = UIColor.FromRGB (28, 28, 30);

				UIAlertView.Appearance.BackgroundColor = UIColor.DarkGray;

				UIView.Appearance.TintColor = UIColor.White;
				UINavigationBar.Appearance.TintColor = UIColor.White;
				UITabBar.Appearance.TintColor = UIColor.White;
				// The light status bar style is set directly on the shared application, without
				// animation.
				UIApplication.SharedApplication.SetStatusBarStyle(UIStatusBarStyle.LightContent, false);

				UITableView.Appearance.SeparatorColor = UIColor.Gray;
				UITableViewCell.Appearance.LayoutMargins = new UIEdgeInsets (0, 0, 0, 0);

				UITableViewHeaderFooterView.Appearance.TintColor = UIColor.FromRGB (32, 32, 32);
			}

			public static void SetTabBarTintColor()
			{
				// Sets only the tab bar tint, which Apply also sets.
				UITabBar.Appearance.TintColor = UIColor.White;
			}
		}

		public static class Graphing
		{
			public static UIColor BackgroundColor;
			public static UIColor PlotAreaBackgroundColor;
			public static UIColor PlotBorderColor;
			public static UIColor GridLineColor;
			public static UIColor LegendTextColor;

			public static UIColor AxisTextColor;
			public static UIColor AxisLineColor;
		}

	}
}
