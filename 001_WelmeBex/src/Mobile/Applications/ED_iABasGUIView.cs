using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The screen of a scan tool run through its own vendor interface. Nothing in the app tells what it
	/// shows beyond its name; the trouble codes screen asks it whether its read goes on.
	/// </summary>
	public class ED_iABasGUIView : UIViewController
	{
		/// <summary>
		/// Whether its read of the vehicle goes on.
		/// </summary>
		public bool ContinueReading { get; set; }
	}
}
