namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The Drive Record screen, opened from a tile of the home screen's second page.
	/// Nothing in the app tells what it holds beyond its name, so it is the titled page alone.
	/// </summary>
	internal sealed class DriveRecord : BaseDialogViewController
	{
		#region UIViewController overrides

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			Title = "Drive Record";
		}

		#endregion
	}
}
