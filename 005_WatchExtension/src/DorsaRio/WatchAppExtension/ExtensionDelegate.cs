using Foundation;
using WatchKit;

namespace DorsaRio.WatchAppExtension
{
    [Register ("ExtensionDelegate")]
    public class ExtensionDelegate : WKExtensionDelegate
    {
        public override void ApplicationDidFinishLaunching ()
        {

        }

        public override void ApplicationDidBecomeActive ()
        {

        }

        public override void ApplicationWillResignActive ()
        {

        }
    }
}
