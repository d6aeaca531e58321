using Foundation;
using System.CodeDom.Compiler;

namespace WatchExtension
{
    [Register ("VehicleHealthPageInterfaceController")]
    partial class VehicleHealthPageInterfaceController
    {
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel timeLabel { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceImage valueImage { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel valueNameLabel { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel vehicleNameLabel { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (timeLabel != null) {
                timeLabel.Dispose ();
                timeLabel = null;
            }

            if (valueNameLabel != null) {
                valueNameLabel.Dispose ();
                valueNameLabel = null;
            }

            if (vehicleNameLabel != null) {
                vehicleNameLabel.Dispose ();
                vehicleNameLabel = null;
            }

            if (valueImage != null) {
                valueImage.Dispose ();
                valueImage = null;
            }
        }
    }
}
