using Foundation;
using System.CodeDom.Compiler;

namespace WatchExtension
{
    [Register ("VehicleHealthInterfaceController")]
    partial class VehicleHealthInterfaceController
    {
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceImage loadingImage { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel loadingLabel { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (loadingImage != null) {
                loadingImage.Dispose ();
                loadingImage = null;
            }

            if (loadingLabel != null) {
                loadingLabel.Dispose ();
                loadingLabel = null;
            }
        }
    }
}
