using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A panel put over a screen while its data loads.
	/// </summary>
	public class LoadingOverlay : UIView
	{
		/// <summary>
		/// Takes the panel off the screen.
		/// </summary>
		public void HideLoading()
		{
			RemoveFromSuperview();
		}
	}
}
