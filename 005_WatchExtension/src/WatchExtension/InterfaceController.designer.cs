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
    partial class InterfaceController
    {
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton parkedLocationButton { get; set; }


        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton parkingMeterButton { get; set; }


        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton vehicleHealthButton { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (parkedLocationButton != null) {
                parkedLocationButton.Dispose ();
                parkedLocationButton = null;
            }

            if (parkingMeterButton != null) {
                parkingMeterButton.Dispose ();
                parkingMeterButton = null;
            }
            if (vehicleHealthButton != null) {
                vehicleHealthButton.Dispose ();
                vehicleHealthButton = null;
            }
        }
    }
}
