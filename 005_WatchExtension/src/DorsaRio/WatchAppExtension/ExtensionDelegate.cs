/*
 * Starts the shared watch-to-phone session once the extension finishes launching, so later screens
 * can send requests; becoming active or resigning active does nothing.
 */
using Foundation;
using WatchKit;
using WelmeBex.Mobile.Applications.iOS.WatchKit;

namespace DorsaRio.WatchAppExtension
{
    [Register ("ExtensionDelegate")]
    public class ExtensionDelegate : WKExtensionDelegate
    {
        public override void ApplicationDidFinishLaunching ()
        {
            // The screens ask the phone through the session.
            WatchSessionManager.Instance.StartSession ();
        }

        public override void ApplicationDidBecomeActive ()
        {

        }

        public override void ApplicationWillResignActive ()
        {

        }
    }
}
