// Stand-in of watchOS's WatchKit.WKInterfaceObject and its buttons, labels and images (host): what a watch screen shows.
using System;
using Foundation;
using UIKit;

namespace WatchKit
{
	/// <summary>
	/// An object of a watch screen, shown by the host as its view.
	/// </summary>
	public class WKInterfaceObject : NSObject
	{
		internal WKInterfaceObject(UIView view)
		{
			View = view;
		}

		/// <summary>
		/// The view the host shows.
		/// </summary>
		internal UIView View { get; private set; }

		/// <summary>
		/// Hides or shows the object.
		/// </summary>
		public void SetHidden(bool hidden)
		{
			View.Hidden = hidden;
		}

		/// <summary>
		/// Sets how opaque the object is.
		/// </summary>
		public void SetAlpha(nfloat alpha)
		{
			View.Alpha = alpha;
		}
	}

	/// <summary>
	/// A button: a tap runs the action or follows the segue the storyboard gives it.
	/// </summary>
	public class WKInterfaceButton : WKInterfaceObject
	{
		internal WKInterfaceButton(string title) : base(new UIButton())
		{
			((UIButton)View).SetTitle(title, UIControlState.Normal);
		}

		/// <summary>
		/// Runs when the button is tapped.
		/// </summary>
		internal event EventHandler Tapped
		{
			add { ((UIButton)View).TouchUpInside += value; }
			remove { ((UIButton)View).TouchUpInside -= value; }
		}

		/// <summary>
		/// Sets the title (the stand-in keeps its text).
		/// </summary>
		public void SetAttributedTitle(NSAttributedString attributedTitle)
		{
			((UIButton)View).SetTitle(attributedTitle == null ? null : attributedTitle.Value, UIControlState.Normal);
		}
	}

	/// <summary>
	/// A label.
	/// </summary>
	public class WKInterfaceLabel : WKInterfaceObject
	{
		internal WKInterfaceLabel(string text) : base(new UILabel { Text = text })
		{
		}

		/// <summary>
		/// Sets the text.
		/// </summary>
		public void SetText(string text)
		{
			((UILabel)View).Text = text;
		}
	}

	/// <summary>
	/// An image.
	/// </summary>
	public class WKInterfaceImage : WKInterfaceObject
	{
		internal WKInterfaceImage() : base(new UIImageView())
		{
		}

		/// <summary>
		/// Shows the app's image of that name.
		/// </summary>
		public void SetImageNamed(string imageName)
		{
			((UIImageView)View).Image = UIImage.FromBundle(imageName);
		}
	}
}
