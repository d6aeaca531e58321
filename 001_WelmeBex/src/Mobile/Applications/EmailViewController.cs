using UIKit;
using Foundation;
using ObjCRuntime;
using CoreGraphics;

using MessageUI;
using WelmeBex.Mobile.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Mail compose controller with nothing added to the base class.
	/// </summary>
	public class EmailViewController : MFMailComposeViewController
	{
		public EmailViewController()
		{
		}
	}
}
