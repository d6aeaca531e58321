/*
 * Holds one colour in three places: the box's background, the text field and the owner's handler.
 * SelectedColor writes the box and the text but does not call the handler. The user can change the
 * colour in two ways. Ending an edit in the field parses the text. Tapping the box builds a picker
 * inside a navigation controller and gives it to the presenter delegate from the constructor. Both
 * ways end by calling colorChangedHandler.
 */
using System;
using UIKit;
using AdvancedColorPicker;
using CoreGraphics;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	/// <summary>
	/// Table row with a caption and a colour box shown as the text field's left view; tapping the
	/// box opens a colour picker. The field holds the colour as "#RRGGBBAA" text, which can be typed.
	/// </summary>
	public class ColorPickerTableViewCell : UITableViewCell
	{
		public const string Identifier = "ColorPickerCell";
		public const float CellHeight = 45f;

		UIView colorBox;
		UITextField textField;
		UITableView tableView;
		Action<UIViewController> presentViewControllerDelegate;
		Action<UIColor> colorChangedHandler;

		public ColorPickerTableViewCell(UITableView tableView, Action<UIViewController> presentViewControllerDelegate)
			: base(UITableViewCellStyle.Value1, Identifier)
		{
			this.SelectionStyle = UITableViewCellSelectionStyle.None;
			this.tableView = tableView;
			this.presentViewControllerDelegate = presentViewControllerDelegate;
			this.Accessory = UITableViewCellAccessory.DisclosureIndicator;

			// The box is a square two points smaller than the row, 43 by 43 for a 45-point row, so
			// it fits as the field's left view.
			this.colorBox = new UIView { Frame = new CGRect(0, 0, CellHeight - 2, CellHeight - 2) };
			this.colorBox.Layer.BorderWidth = 1;
			// The tap recognizer added below needs this, because a plain UIView does not receive
			// touches by default.
			this.colorBox.UserInteractionEnabled = true;
			var gestureRecognizer = new UITapGestureRecognizer(HandleColorBoxTapped) { NumberOfTapsRequired = 1 };
			this.colorBox.AddGestureRecognizer(gestureRecognizer);

			this.textField = new UITextField();
			this.textField.TextAlignment = UITextAlignment.Right;
			this.textField.KeyboardType = UIKeyboardType.ASCIICapable;
			this.textField.ShouldReturn = ((tf) => true);
			this.textField.TouchUpInside += TextField_Started;
			this.textField.EditingDidEnd += TextField_Ended;
			this.textField.AutocorrectionType = UITextAutocorrectionType.No;
			this.textField.Font = this.textField.Font.WithSize(24f);
			this.textField.LeftViewMode = UITextFieldViewMode.Always;
			this.textField.Layer.Frame = new CoreGraphics.CGRect(0.0f, 0.0f, 100.0f, 45f);
			this.textField.BorderStyle = UITextBorderStyle.RoundedRect;
			this.textField.UserInteractionEnabled = true;
			ContentView.AddSubview(this.textField);

			TextLabel.Font = this.textField.Font;
		}

		public UIColor SelectedColor
		{
			set
			{
				colorBox.BackgroundColor = value;
				string text;
				// The field shows the text that GetXmlColorString gives. TextField_Ended parses it
				// back with TryParseXmlColor, so the two formats have to match.
				value.GetXmlColorString(out text);
				textField.Text = text;
			}
		}

		public string Caption
		{
			set
			{
				TextLabel.Text = value;
			}
		}

		public Action<UIColor> ColorChangedHander
		{
			set
			{
				colorChangedHandler = value;
			}
		}

		public override void LayoutSubviews()
		{
			base.LayoutSubviews();

			// Fixed frames: the label covers x 10 to 160 and the field covers x 160 to 260, both
			// 22.5 high. The box is set again as the field's left view on each layout pass.
			TextLabel.Frame = new CoreGraphics.CGRect(10f, 10f, 150f, 22.5f);
			this.textField.Frame = new CoreGraphics.CGRect(160f, 10f, 100f, 22.5f);
			this.textField.LeftView = this.colorBox;
		}

		protected override void Dispose(bool disposing)
		{
			if (colorBox != null)
				colorBox.Dispose();
			if (textField != null)
				textField.Dispose();

			base.Dispose(disposing);
		}

		void TextField_Started(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// A colour typed as "#RRGGBBAA" is shown in the box and told to the handler; other text is not a colour.
		/// </summary>
		void TextField_Ended(object sender, EventArgs e)
		{
			UIColor color;
			if (!GeneralUtilities.TryParseXmlColor(textField.Text, out color))
				return;

			// Text that does not parse returns before this point, so the box and the handler keep
			// the last valid colour while the field keeps what was typed.
			colorBox.BackgroundColor = color;
			if (colorChangedHandler != null)
				colorChangedHandler(color);
		}

		void HandleColorBoxTapped(UITapGestureRecognizer sender)
		{
			var nav = new UINavigationController();
			var picker = new ColorPickerViewController();
			nav.NavigationBar.Translucent = false;
			// The box follows the colour live as the user moves it in the picker, but the handler
			// is called only when OnSelect fires.
			picker.ColorPicker.DidChangeColor += (s, e) => { colorBox.BackgroundColor = e; };
			picker.OnSelect += (s, e) =>
			{
				if (colorChangedHandler != null)
					colorChangedHandler(picker.SelectedColor);
				nav.DismissViewController(true, null);
			};
			// The picker is pushed without animation so that it is already the root when the
			// navigation controller is presented. Nothing is shown if no presenter delegate was
			// given.
			nav.PushViewController(picker, false);

			if (presentViewControllerDelegate != null)
				presentViewControllerDelegate(nav);
		}
	}
}
