// Stand-in of the AdvancedColorPicker library: ColorPickerViewController, the screen that picks a colour.
using System;
using UIKit;

namespace AdvancedColorPicker
{
	/// <summary>
	/// A screen that picks a colour: its picker tells each colour tried, and its Select button tells
	/// that the colour shown is chosen. The stand-in shows no palette: the colour is set through
	/// <see cref="SelectedColor"/>.
	/// </summary>
	public class ColorPickerViewController : UIViewController
	{
		UIColor selectedColor = UIColor.White;

		/// <summary>
		/// Creates the screen with its Select button.
		/// </summary>
		public ColorPickerViewController()
		{
			ColorPicker = new ColorPickerView();
			NavigationItem.RightBarButtonItem = new UIBarButtonItem("Select", UIBarButtonItemStyle.Done, (sender, e) => OnSelect?.Invoke(this, EventArgs.Empty));
		}

		/// <summary>
		/// The picker, which tells each colour tried.
		/// </summary>
		public ColorPickerView ColorPicker { get; private set; }

		/// <summary>
		/// The colour shown; setting it tells the picker's listeners.
		/// </summary>
		public UIColor SelectedColor
		{
			get { return selectedColor; }
			set
			{
				selectedColor = value;
				ColorPicker.ChangeColor(value);
			}
		}

		/// <summary>
		/// Raised when the user chooses the colour shown (Select).
		/// </summary>
		public event EventHandler OnSelect;
	}

	/// <summary>
	/// The picker of <see cref="ColorPickerViewController"/>.
	/// </summary>
	public class ColorPickerView : UIView
	{
		/// <summary>
		/// Raised with each colour tried.
		/// </summary>
		public event EventHandler<UIColor> DidChangeColor;

		internal void ChangeColor(UIColor color)
		{
			DidChangeColor?.Invoke(this, color);
		}
	}
}
