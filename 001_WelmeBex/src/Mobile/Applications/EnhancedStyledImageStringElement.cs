using System;

using MonoTouch.Dialog;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A menu row with an image, for a screen that also serves the enhanced (manufacturer) diagnostics.
	/// </summary>
	public class EnhancedStyledImageStringElement : StyledImageStringElement
	{
		/// <summary>
		/// A row showing the bundled image of the given name that runs tapped when it is selected.
		/// </summary>
		public EnhancedStyledImageStringElement(string caption, string imageName, Action tapped)
			: base(caption, imageName, tapped)
		{
		}
	}
}
