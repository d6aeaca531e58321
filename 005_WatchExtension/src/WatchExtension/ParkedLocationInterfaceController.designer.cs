// WARNING
//
// This file has been generated automatically by Xamarin Studio to store outlets and
// actions made in the UI designer. If it is removed, they will be lost.
// Manual changes to this file may not be handled correctly.
//
using Foundation;
using System.CodeDom.Compiler;

namespace WatchExtension
{
    partial class ParkedLocationInterfaceController
    {
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceMap mapView { get; set; }        

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel timeLabel { get; set; }


        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel vehicleNameLabel { get; set; }


        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton zoomInButton { get; set; }


        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton zoomOutButton { get; set; }

        [Action ("zoomInButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void zoomInButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("zoomOutButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void zoomOutButton_Activated (WatchKit.WKInterfaceButton sender);

        void ReleaseDesignerOutlets ()
        {

            if (mapView != null) {
                mapView.Dispose ();
                mapView = null;
            }

            if (timeLabel != null) {
                timeLabel.Dispose ();
                timeLabel = null;
            }

            if (vehicleNameLabel != null) {
                vehicleNameLabel.Dispose ();
                vehicleNameLabel = null;
            }

            if (zoomInButton != null) {
                zoomInButton.Dispose ();
                zoomInButton = null;
            }

            if (zoomOutButton != null) {
                zoomOutButton.Dispose ();
                zoomOutButton = null;
            }
        }
    }
}
