// Stand-in of iOS's UIKit.UIScreen (host): the screen, 320x568 points on a phone, 768x1024 on a pad.
using System;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	/// <summary>
	/// The device's screen.
	/// </summary>
	public class UIScreen : NSObject
	{
		static readonly UIScreen mainScreen = new UIScreen();

		UIScreen()
		{
		}

		/// <summary>
		/// The screen of the device.
		/// </summary>
		public static UIScreen MainScreen
		{
			get { return mainScreen; }
		}

		/// <summary>
		/// How many pixels make a point (the host's screens: 2).
		/// </summary>
		public nfloat Scale
		{
			get { return 2; }
		}

		/// <summary>
		/// The screen's size in points, after the device idiom.
		/// </summary>
		public CGRect Bounds
		{
			get
			{
				return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad
					? new CGRect(0, 0, 768, 1024)
					: new CGRect(0, 0, 320, 568);
			}
		}
	}
}
