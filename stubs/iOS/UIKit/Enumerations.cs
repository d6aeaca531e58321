// Stand-in of iOS's UIKit enumerations (host): the values the app and the stand-in use.
namespace UIKit
{
	/// <summary>
	/// The state a control's title, image or colour is set for.
	/// </summary>
	public enum UIControlState
	{
		Normal = 0,
		Highlighted = 1,
		Disabled = 2,
		Selected = 4
	}

	/// <summary>
	/// The look of a button.
	/// </summary>
	public enum UIButtonType
	{
		Custom = 0,
		RoundedRect = 1,
		System = 1
	}

	/// <summary>
	/// The look of a bar button.
	/// </summary>
	public enum UIBarButtonItemStyle
	{
		Plain = 0,
		Done = 2
	}

	/// <summary>
	/// The built-in bar buttons.
	/// </summary>
	public enum UIBarButtonSystemItem
	{
		Done = 0,
		Cancel = 1,
		FlexibleSpace = 5,
		Action = 9,
		Refresh = 13
	}

	/// <summary>
	/// The kind of an alert action.
	/// </summary>
	public enum UIAlertActionStyle
	{
		Default = 0,
		Cancel = 1,
		Destructive = 2
	}

	/// <summary>
	/// Whether an alert controller is an action sheet or an alert.
	/// </summary>
	public enum UIAlertControllerStyle
	{
		ActionSheet = 0,
		Alert = 1
	}

	/// <summary>
	/// Whether an alert view asks for text.
	/// </summary>
	public enum UIAlertViewStyle
	{
		Default = 0,
		SecureTextInput = 1,
		PlainTextInput = 2,
		LoginAndPasswordInput = 3
	}

	/// <summary>
	/// How a presented controller covers the screen.
	/// </summary>
	public enum UIModalPresentationStyle
	{
		Automatic = -2,
		FullScreen = 0,
		FormSheet = 2,
		CurrentContext = 3
	}

	/// <summary>
	/// The orientation of the interface.
	/// </summary>
	public enum UIInterfaceOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2
	}

	/// <summary>
	/// Where a control's content sits across it.
	/// </summary>
	public enum UIControlContentHorizontalAlignment
	{
		Center = 0,
		Left = 1,
		Right = 2,
		Fill = 3
	}

	/// <summary>
	/// The keyboard of a text field.
	/// </summary>
	public enum UIKeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumberPad = 4,
		DecimalPad = 8
	}

	/// <summary>
	/// Whether a text field corrects typing.
	/// </summary>
	public enum UITextAutocorrectionType
	{
		Default = 0,
		No = 1,
		Yes = 2
	}

	/// <summary>
	/// The border of a text field.
	/// </summary>
	public enum UITextBorderStyle
	{
		None = 0,
		Line = 1,
		Bezel = 2,
		RoundedRect = 3
	}

	/// <summary>
	/// When a text field shows its side view.
	/// </summary>
	public enum UITextFieldViewMode
	{
		Never = 0,
		WhileEditing = 1,
		UnlessEditing = 2,
		Always = 3
	}

	/// <summary>
	/// Alignment of text.
	/// </summary>
	public enum UITextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}

	/// <summary>
	/// How text that does not fit is broken.
	/// </summary>
	public enum UILineBreakMode
	{
		WordWrap = 0,
		Clip = 2,
		TailTruncation = 4
	}

	/// <summary>
	/// Which of a view's edges and sizes follow its superview.
	/// </summary>
	public enum UIViewAutoresizing
	{
		None = 0,
		FlexibleRightMargin = 4,
		FlexibleWidth = 2,
		FlexibleHeight = 16,
		FlexibleDimensions = FlexibleWidth | FlexibleHeight
	}

	/// <summary>
	/// How a view's content fills its bounds.
	/// </summary>
	public enum UIViewContentMode
	{
		ScaleToFill = 0,
		ScaleAspectFit = 1,
		TopRight = 9
	}

	/// <summary>
	/// Priorities of layout constraints.
	/// </summary>
	public enum UILayoutPriority
	{
		DefaultHigh = 750
	}

	/// <summary>
	/// The axis a layout setting is for.
	/// </summary>
	public enum UILayoutConstraintAxis
	{
		Horizontal = 0,
		Vertical = 1
	}

	/// <summary>
	/// Directions a popover's arrow may point.
	/// </summary>
	public enum UIPopoverArrowDirection : ulong
	{
		Up = 1,
		Down = 2
	}

	/// <summary>
	/// The look of a table.
	/// </summary>
	public enum UITableViewStyle
	{
		Plain = 0,
		Grouped = 1
	}

	/// <summary>
	/// The layout of a table cell's labels.
	/// </summary>
	public enum UITableViewCellStyle
	{
		Default = 0,
		Value1 = 1,
		Value2 = 2,
		Subtitle = 3
	}

	/// <summary>
	/// How a selected cell looks.
	/// </summary>
	public enum UITableViewCellSelectionStyle
	{
		None = 0,
		Default = 3
	}

	/// <summary>
	/// The editing action of a cell.
	/// </summary>
	public enum UITableViewCellEditingStyle
	{
		None = 0,
		Delete = 1
	}

	/// <summary>
	/// The mark at the right of a cell.
	/// </summary>
	public enum UITableViewCellAccessory
	{
		None = 0,
		DisclosureIndicator = 1,
		Checkmark = 3
	}

	/// <summary>
	/// How a split view shows its panes.
	/// </summary>
	public enum UISplitViewControllerDisplayMode
	{
		Automatic = 0,
		PrimaryHidden = 1
	}

	/// <summary>
	/// The look of the status bar.
	/// </summary>
	public enum UIStatusBarStyle
	{
		Default = 0,
		LightContent = 1
	}

	/// <summary>
	/// The look of a bar.
	/// </summary>
	public enum UIBarStyle
	{
		Default = 0
	}

	/// <summary>
	/// Whether the app is in front.
	/// </summary>
	public enum UIApplicationState
	{
		Active = 0
	}

	/// <summary>
	/// The kind of device.
	/// </summary>
	public enum UIUserInterfaceIdiom
	{
		Phone = 0,
		Pad = 1
	}

	/// <summary>
	/// The look of an action sheet.
	/// </summary>
	public enum UIActionSheetStyle
	{
		Automatic = -1
	}

	/// <summary>
	/// The edges of a screen.
	/// </summary>
	public enum UIRectEdge : ulong
	{
		None = 0
	}

	/// <summary>
	/// How rows or sections come in when reloaded.
	/// </summary>
	public enum UITableViewRowAnimation
	{
		Fade = 0,
		None = 5,
		Automatic = 100
	}

	/// <summary>
	/// How a presented controller comes onto the screen.
	/// </summary>
	public enum UIModalTransitionStyle
	{
		CoverVertical = 0,
		FlipHorizontal = 1
	}

	/// <summary>
	/// Which letters a text field capitalizes by itself.
	/// </summary>
	public enum UITextAutocapitalizationType
	{
		None = 0,
		Words = 1,
		Sentences = 2
	}
}
