using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Gives the app's controls their look.
	/// </summary>
	public static class FormatHelper
	{
		/// <summary>
		/// Gives a button the look of the app's buttons: black title (grey while disabled) on the toolbar
		/// button colour.
		/// </summary>
		public static void FormatButton(UIButton button)
		{
			button.SetTitleColor(UIColor.Black, UIControlState.Normal);
			button.SetTitleColor(UIColor.Gray, UIControlState.Disabled);
			button.BackgroundColor = ApplicationData.Instance.BottomToolBarButtonColor;
		}
	}
}
