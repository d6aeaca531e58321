/*
 * Table row with a caption, an editable number field and a slider below them. The Value setter
 * keeps the slider and the text in step, and cuts the text to NumberOfDecimals places. Dragging
 * the slider or finishing a text edit runs OnValueChanged, which rewrites Value and calls the
 * handler. The keyboard's accessory view is a clear strip, and tapping it resigns the field.
 */
using System;
using UIKit;
using System.Drawing;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	public class SliderTableViewCell : UITableViewCell
	{
		public const string Identifier = "SliderCell";
		public const float CellHeight = 70f;

		UISlider slider;
		UITextField textField;
		UITableView tableView;
		int numberOfDecimals;
		Action<float> valueChangedHandler;

		UIView dismissView;

		public SliderTableViewCell(UITableView tableView)
			: base(UITableViewCellStyle.Default, Identifier)
		{
			SelectionStyle = UITableViewCellSelectionStyle.Default;
			this.tableView = tableView;
			this.Accessory = UITableViewCellAccessory.None;

			// The strip is as wide as the screen and as high as the cell, which is 70 points.
			this.dismissView = new UIView(new System.Drawing.RectangleF(0, 0, (float)UIScreen.MainScreen.Bounds.Width, CellHeight));
			this.dismissView.BackgroundColor = UIColor.Clear;
			// CancelsTouchesInView is false, so the tap that dismisses the keyboard still reaches
			// the views under it.
			UITapGestureRecognizer t = new UITapGestureRecognizer(() => tapBackgroundToDismissKeyboard(this, EventArgs.Empty));
			t.CancelsTouchesInView = false;
			dismissView.AddGestureRecognizer(t);
			UserInteractionEnabled = true;

			this.slider = new UISlider { Value = 0 };
			this.slider.ValueChanged += HandleValueChanged;
			ContentView.AddSubview(this.slider);

			this.textField = new UITextField();
			this.textField.TextAlignment = UITextAlignment.Right;
			this.textField.Text = 0.ToString();
			this.textField.KeyboardType = UIKeyboardType.DecimalPad;
			this.textField.ShouldReturn = ((tf) => true);
			// InputAccessoryView is overridden below to return dismissView, so the strip appears
			// above the keyboard. Resigning through it ends the edit and fires TextField_Ended.
			this.textField.InputAccessoryView = this.InputAccessoryView;
			this.textField.TouchUpInside += TextField_Started;
			this.textField.InputAccessoryView = this.InputAccessoryView;
			this.textField.EditingDidEnd += TextField_Ended;

			var f = this.textField.Font.WithSize(24f);
			this.textField.Font = f;
			this.textField.Layer.Frame = new CoreGraphics.CGRect(0.0f, 0.0f, 100.0f, 45f);
			this.textField.BorderStyle = UITextBorderStyle.RoundedRect;
			ContentView.AddSubview(this.textField);

			TextLabel.Font = f;

			this.Accessory = UITableViewCellAccessory.None;
		}

		public int NumberOfDecimals
		{
			set
			{
				numberOfDecimals = value;
			}
		}

		public float Value
		{
			set
			{
				slider.Value = value;

				// The cast truncates toward zero. With 2 decimals, 3.14159 becomes 314, which
				// gives 3.14, and -1.239 gives -1.23. With the default 0 decimals the text is a
				// whole number.
				var multiplier = Math.Pow(10, numberOfDecimals);
				var valueTimesTen = (int)(value * multiplier);
				var str = (valueTimesTen / multiplier).ToString();  //limits the textfield to <numberOfDecimals> decimal places

				textField.Text = str;
			}
		}

		void OnValueChanged()
		{
			// Reads the slider rather than the text, so the value is the one the slider kept
			// within its Min and Max. Writing it back through Value makes the text match.
			var value = (float)slider.Value;
			var valueChangedHandler = this.valueChangedHandler;

			Value = value;

			if (valueChangedHandler != null)
				valueChangedHandler(value);
		}

		public Action<float> ValueChangedHander
		{
			set
			{
				valueChangedHandler = value;
			}
		}

		public string Caption
		{
			set
			{
				TextLabel.Text = value;
			}
		}

		public float MinValue
		{
			set
			{
				slider.MinValue = value;
			}
		}

		public float MaxValue
		{
			set
			{
				slider.MaxValue = value;
			}
		}

		public override UIView InputAccessoryView  //for keyboards
		{
			get
			{
				return dismissView;
			}
		}

		public override void LayoutSubviews()
		{
			base.LayoutSubviews();

			TextLabel.Frame = new RectangleF(10f, 10f, 150f, 22.5f);
			textField.Frame = new RectangleF(160f, 10f, 100f, 22.5f);
			// The slider spans the table's width less 10 points on each side, under the caption
			// and the field.
			slider.Frame = new RectangleF(10f, 40f, (float)tableView.Frame.Width - 20f, 30f);
		}

		void HandleValueChanged(object sender, EventArgs e)
		{
			OnValueChanged();
		}

		void TextField_Started(object sender, EventArgs e)
		{
		}

		void TextField_Ended(object sender, EventArgs e)
		{
			// Text that does not parse sets 0. OnValueChanged then reports the slider's value, so
			// with MaxValue 100 typing 150 reports 100 and shows 100.
			float v = 0f;
			bool success = float.TryParse(textField.Text, out v);

			if (success)
				Value = v;
			else
				Value = 0;

			OnValueChanged();
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes dismissView through the overridden accessor.
			this.InputAccessoryView.Dispose();

			if (slider != null)
				slider.Dispose();
			if (textField != null)
				textField.Dispose();

			base.Dispose(disposing);
		}

		void tapBackgroundToDismissKeyboard(object a, EventArgs b)
		{
			textField.ResignFirstResponder();
		}
	}
}
