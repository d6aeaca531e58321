using MonoTouch.Dialog;

using UIKit;
using CoreGraphics;
using Foundation;
using WelmeBex.Mobile.Resources;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A MonoTouch.Dialog section that only passes header and footer text to the base.
	/// </summary>
	public class VersionAwareSection : Section
	{
		public VersionAwareSection(string headerText) : base(headerText)
		{
		}

		public VersionAwareSection(string headerText, string footerText) : base(headerText, footerText)
		{
		}
	}
}
