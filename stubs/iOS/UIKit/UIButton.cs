// Stand-in of iOS's UIKit.UIButton (host): a button holding its titles, colours and images per state.
using System;
using System.Collections.Generic;
using CoreGraphics;

namespace UIKit
{
	/// <summary>
	/// A button. A tap raises TouchUpInside.
	/// </summary>
	public class UIButton : UIControl
	{
		readonly Dictionary<UIControlState, string> titles = new Dictionary<UIControlState, string>();
		readonly Dictionary<UIControlState, UIColor> titleColors = new Dictionary<UIControlState, UIColor>();
		readonly Dictionary<UIControlState, UIImage> images = new Dictionary<UIControlState, UIImage>();
		readonly Dictionary<UIControlState, UIImage> backgroundImages = new Dictionary<UIControlState, UIImage>();
		readonly UILabel titleLabel = new UILabel();

		/// <summary>
		/// Creates a custom button.
		/// </summary>
		public UIButton()
		{
		}

		/// <summary>
		/// Creates a custom button with its frame.
		/// </summary>
		public UIButton(CGRect frame) : base(frame)
		{
		}

		/// <summary>
		/// Creates a button of the given type.
		/// </summary>
		public UIButton(UIButtonType type)
		{
			ButtonType = type;
		}

		/// <summary>
		/// Creates a button of the given type.
		/// </summary>
		public static UIButton FromType(UIButtonType type)
		{
			return new UIButton(type);
		}

		/// <summary>
		/// Creates the button for an existing native handle.
		/// </summary>
		public UIButton(IntPtr handle) : base(handle)
		{
		}

		/// <summary>
		/// The button's type.
		/// </summary>
		internal UIButtonType ButtonType { get; private set; }

		/// <summary>
		/// The label that shows the title.
		/// </summary>
		public UILabel TitleLabel
		{
			get { return titleLabel; }
		}

		/// <summary>
		/// The title's font.
		/// </summary>
		public UIFont Font
		{
			get { return titleLabel.Font; }
			set { titleLabel.Font = value; }
		}

		/// <summary>
		/// Space around the title and image.
		/// </summary>
		public UIEdgeInsets ContentEdgeInsets { get; set; }

		/// <summary>
		/// Where the title and image sit across the button.
		/// </summary>
		public UIControlContentHorizontalAlignment ContentHorizontalAlignment { get; set; }

		/// <summary>
		/// Whether the image darkens while the button is pressed.
		/// </summary>
		public bool AdjustsImageWhenHighlighted { get; set; }

		/// <summary>
		/// Sets the title shown in a state.
		/// </summary>
		public void SetTitle(string title, UIControlState forState)
		{
			titles[forState] = title;
			if (forState == UIControlState.Normal)
			{
				titleLabel.Text = title;
			}
		}

		/// <summary>
		/// The title for a state (the normal one when the state has none).
		/// </summary>
		public string Title(UIControlState state)
		{
			return valueFor(titles, state);
		}

		/// <summary>
		/// Sets the title colour for a state.
		/// </summary>
		public void SetTitleColor(UIColor color, UIControlState forState)
		{
			titleColors[forState] = color;
		}

		/// <summary>
		/// Sets the image for a state.
		/// </summary>
		public void SetImage(UIImage image, UIControlState forState)
		{
			images[forState] = image;
		}

		/// <summary>
		/// Sets the background image for a state.
		/// </summary>
		public void SetBackgroundImage(UIImage image, UIControlState forState)
		{
			backgroundImages[forState] = image;
		}

		/// <summary>
		/// The state the button shows: disabled, selected or normal.
		/// </summary>
		internal UIControlState CurrentState
		{
			get
			{
				if (!Enabled)
				{
					return UIControlState.Disabled;
				}
				return Selected ? UIControlState.Selected : UIControlState.Normal;
			}
		}

		/// <summary>
		/// The title shown now: the one for the current state, else the normal one.
		/// </summary>
		internal string CurrentTitle
		{
			get { return valueFor(titles, CurrentState); }
		}

		/// <summary>
		/// The image shown now: the one for the current state, else the normal one.
		/// </summary>
		internal UIImage CurrentImage
		{
			get { return valueFor(images, CurrentState) ?? valueFor(backgroundImages, CurrentState); }
		}

		static T valueFor<T>(Dictionary<UIControlState, T> values, UIControlState state) where T : class
		{
			T value;
			if (values.TryGetValue(state, out value) && value != null)
			{
				return value;
			}
			return values.TryGetValue(UIControlState.Normal, out value) ? value : null;
		}
	}
}
