/*
 * Table row with a caption and a switch. The owner sets Caption and Value and gives an
 * Action<bool> through ValueChangedHander, which then receives the switch state each time the user
 * flips it.
 */
using System;
using UIKit;
using AdvancedColorPicker;
using CoreGraphics;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	public class BooleanTableViewCell : UITableViewCell
	{
		public const string Identifier = "BooleanCell";
		public const float CellHeight = 45f;

		UISwitch boolSwitch;
		Action<bool> valueChangedHandler;

		public BooleanTableViewCell()
			: base(UITableViewCellStyle.Value1, Identifier)
		{
			this.SelectionStyle = UITableViewCellSelectionStyle.None;

			this.boolSwitch = new UISwitch();
			AccessoryView = this.boolSwitch;
			this.boolSwitch.ValueChanged += BoolSwitch_ValueChanged;

			TextLabel.Font = TextLabel.Font.WithSize(24f);
		}

		public bool Value
		{
			set
			{
				boolSwitch.On = value;
			}
		}

		public string Caption
		{
			set
			{
				TextLabel.Text = value;
			}
		}

		public Action<bool> ValueChangedHander
		{
			set
			{
				valueChangedHandler = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (boolSwitch != null)
				boolSwitch.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Runs only from the switch's ValueChanged event, so setting Value in code does not reach
		/// the handler. A null handler is skipped.
		/// </summary>
		void BoolSwitch_ValueChanged(object sender, EventArgs e)
		{
			if (valueChangedHandler != null)
				valueChangedHandler(boolSwitch.On);
		}
	}
}
