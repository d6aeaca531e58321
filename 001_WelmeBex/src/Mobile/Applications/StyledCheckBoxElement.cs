using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A row the user checks or unchecks (Value); the check mark can be an image of the app.
	/// </summary>
	public class StyledCheckBoxElement : StyledBooleanElement
	{
		/// <summary>
		/// An unchecked row with its caption.
		/// </summary>
		public StyledCheckBoxElement(string caption) : base(caption, false)
		{
		}

		/// <summary>
		/// The image shown as the check mark (the on image) in place of the system's.
		/// </summary>
		public UIImage OverrideCheckmarkImage
		{
			get { return OnImage; }
			set { OnImage = value; }
		}
	}
}
