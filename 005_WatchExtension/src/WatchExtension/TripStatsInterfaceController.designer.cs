using Foundation;
using System.CodeDom.Compiler;

namespace WatchExtension
{
    [Register ("TripStatsInterfaceController")]
    partial class TripStatsInterfaceController
    {
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel averageSpeedLabel { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel distanceLabel { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel durationLabel { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel fuelEconomyLabel { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel fuelLabel { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceMap mapView { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel startTimeLabel { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (averageSpeedLabel != null) {
                averageSpeedLabel.Dispose ();
                averageSpeedLabel = null;
            }

            if (distanceLabel != null) {
                distanceLabel.Dispose ();
                distanceLabel = null;
            }

            if (durationLabel != null) {
                durationLabel.Dispose ();
                durationLabel = null;
            }

            if (fuelEconomyLabel != null) {
                fuelEconomyLabel.Dispose ();
                fuelEconomyLabel = null;
            }

            if (fuelLabel != null) {
                fuelLabel.Dispose ();
                fuelLabel = null;
            }

            if (mapView != null) {
                mapView.Dispose ();
                mapView = null;
            }

            if (startTimeLabel != null) {
                startTimeLabel.Dispose ();
                startTimeLabel = null;
            }
        }
    }
}
