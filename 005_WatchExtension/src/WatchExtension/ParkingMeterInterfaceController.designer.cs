using Foundation;
using System.CodeDom.Compiler;

namespace WatchExtension
{
    [Register ("ParkingMeterInterfaceController")]
    partial class ParkingMeterInterfaceController
    {
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton resetMeterButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton setTimeButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceTimer timer { get; set; }

        [Action ("resetMeterButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void resetMeterButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("setTimeButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void setTimeButton_Activated (WatchKit.WKInterfaceButton sender);

        void ReleaseDesignerOutlets ()
        {
            if (timer != null) {
                timer.Dispose ();
                timer = null;
            }

            if (resetMeterButton != null) {
                resetMeterButton.Dispose ();
                resetMeterButton = null;
            }

            if (setTimeButton != null) {
                setTimeButton.Dispose ();
                setTimeButton = null;
            }
        }
    }
}
