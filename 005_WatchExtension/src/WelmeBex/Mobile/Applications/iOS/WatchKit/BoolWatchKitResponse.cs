/*
 * A response that carries a single boolean value in a private field.
 */
namespace WelmeBex.Mobile.Applications.iOS.WatchKit
{
	public class BoolWatchKitResponse : WatchKitResponse
	{
		bool responseValue;
	}
}
