using Foundation;
using System.CodeDom.Compiler;

namespace WatchExtension
{
    [Register ("TimeEntryInterfaceController")]
    partial class TimeEntryInterfaceController
    {
        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton eightButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton fiveButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton fourButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton nineButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton oneButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton sevenButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton sixButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton threeButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceLabel timeLabel { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton twoButton { get; set; }

        [Outlet]
        [GeneratedCode ("iOS Designer", "1.0")]
        WatchKit.WKInterfaceButton zeroButton { get; set; }

        [Action ("eightButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void eightButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("fiveButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void fiveButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("fourButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void fourButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("nineButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void nineButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("oneButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void oneButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("sevenButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void sevenButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("sixButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void sixButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("threeButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void threeButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("twoButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void twoButton_Activated (WatchKit.WKInterfaceButton sender);

        [Action ("zeroButton_Activated:")]
        [GeneratedCode ("iOS Designer", "1.0")]
        partial void zeroButton_Activated (WatchKit.WKInterfaceButton sender);

        void ReleaseDesignerOutlets ()
        {
            if (timeLabel != null) {
                timeLabel.Dispose ();
                timeLabel = null;
            }

            if (eightButton != null) {
                eightButton.Dispose ();
                eightButton = null;
            }

            if (fiveButton != null) {
                fiveButton.Dispose ();
                fiveButton = null;
            }

            if (fourButton != null) {
                fourButton.Dispose ();
                fourButton = null;
            }

            if (nineButton != null) {
                nineButton.Dispose ();
                nineButton = null;
            }

            if (oneButton != null) {
                oneButton.Dispose ();
                oneButton = null;
            }

            if (sevenButton != null) {
                sevenButton.Dispose ();
                sevenButton = null;
            }

            if (sixButton != null) {
                sixButton.Dispose ();
                sixButton = null;
            }

            if (threeButton != null) {
                threeButton.Dispose ();
                threeButton = null;
            }

            if (twoButton != null) {
                twoButton.Dispose ();
                twoButton = null;
            }

            if (zeroButton != null) {
                zeroButton.Dispose ();
                zeroButton = null;
            }
        }
    }
}
