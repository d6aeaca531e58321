using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The colours and fonts of the store's screens, from the app's theme (<see cref="ThemeManager"/>).
	/// </summary>
	internal static class StylerEngine
	{
		/// <summary>
		/// The styles in use.
		/// </summary>
		internal static Styler CurrentStyler { get; } = new Styler();

		/// <summary>
		/// The colours and fonts of a theme.
		/// </summary>
		internal sealed class Styler
		{
			internal UIColor PrimaryBackgroundColor
			{
				get { return ThemeManager.MainPage.BackgroundColor ?? UIColor.White; }
			}

			internal UIColor SecondaryBackgroundColor
			{
				get { return ThemeManager.MainPage.BackgroundColor2 ?? UIColor.LightGray; }
			}

			internal UIColor PrimaryTextColor
			{
				get { return ThemeManager.MainPage.TextColor ?? UIColor.Black; }
			}

			internal UIFont ProductNameUIFont
			{
				get { return TableViewUtilities.Appearance.StyledElementBoldFont; }
			}

			internal UIFont ProductPriceUIFont
			{
				get { return TableViewUtilities.Appearance.StyledElementFont; }
			}

			internal UIFont ProductDescriptionFont
			{
				get { return UIFont.SystemFontOfSize(13); }
			}
		}
	}
}
