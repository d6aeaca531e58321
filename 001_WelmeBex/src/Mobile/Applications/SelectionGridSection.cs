/*
 * One grid tile: a bordered, centred two-line label and an image button that opens the tile's page
 * through NavigationHelper when tapped. The page holding the tile sets the final frames of the
 * label and button.
 */
using System;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using WelmeBex.Mobile.Applications;
using WelmeBex.Utilities.Resources;
using UIKit;
using StringUtilities = WelmeBex.Utilities.Resources.StringUtilities;

namespace WelmeBex.Mobile.Applications
{
	internal class SelectionGridSection : UIView
	{
		#region Private Fields

		private DorsaRioPage page;

		#endregion

		#region Internal Properties

		/// <summary>
		/// Stored for callers; SelectionGridPage places tiles by list order, not by this value.
		/// </summary>
		internal int Location { get; private set; }

		internal UILabel Label { get; private set; }
		internal UIButton Button { get; private set; }

		#endregion

		#region Construction

		internal SelectionGridSection(string labelText, UIImage buttonImage, int location, DorsaRioPage page, CGRect parentViewRect) : base(new CGRect(0, 0, parentViewRect.Width / 2, SelectionGridPage.NumberOfGridSections))
		{
			// The label must exist before createLabel styles it; it starts at half the parent
			// width and 30 points tall.
			Label = new UILabel(new CGRect(0, 0, parentViewRect.Width / 2, 30));

			this.Location = location;
			this.page = page;

			createLabel(labelText);

			Button = new UIButton();
			Button.SetImage(buttonImage, UIControlState.Normal);
			Button.TouchUpInside += HandleButtonTouchUpInside;

			AddSubview(Label);
			this.AddSubview(Button);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Black 3-point border with 5-point corners, and at most two centred lines of text.
		/// </summary>
		private void createLabel(string text)
		{
			Label.Layer.CornerRadius = 5;
			Label.Layer.BorderWidth = 3;
			Label.Layer.BorderColor = UIColor.Black.CGColor;
			Label.BackgroundColor = ApplicationData.Instance.LabelBackgroundColor;
			Label.Font = UIFont.BoldSystemFontOfSize(ApplicationData.Instance.LabelFont);
			Label.TextColor = UIColor.Black;
			Label.Lines = 2;
			Label.TextAlignment = UITextAlignment.Center;

			StringUtilities strUtil = new StringUtilities();
			Label.Text = strUtil.addLineBreaks(text + "\n"); // add extra space in between the text and the border
		}

		#endregion

		#region Event Handlers

		private void HandleButtonTouchUpInside(object sender, EventArgs e)
		{
			NavigationHelper.Instance.NavigateToViewController(page);
		}

		#endregion
	}
}
