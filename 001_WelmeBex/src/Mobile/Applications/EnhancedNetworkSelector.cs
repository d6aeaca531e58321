/*
 * Shows a dialog over an empty "Network Definitions" root with Cancel, Network Scan and Connect
 * buttons; each button sets flags that tell the caller what to do after closing, then dismisses
 * with its own button index.
 */
using System;
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.OBD2.Enhanced;
using WelmeBex.Mobile.Shared;

namespace WelmeBex.Mobile.Applications
{
    public class EnhancedNetworkSelector : UIButtonDialogViewController
    {
        public EnhancedNetwork SelectedNetwork {
            get;
            private set;
        }

        public bool ShouldConnectOnClosing
        {
            get;
            private set;
        }

        public bool ShouldPerformNetworkScanOnClosing
        {
            get;
            private set;
        }

        /// <summary>
        /// Buttons come from the base dialog, and SecondButton is retitled from its default to
        /// "Network Scan".
        /// </summary>
        public EnhancedNetworkSelector()
        {
            CreateRoot();
            CancelButton.TouchUpInside += CancelButton_TouchUpInside;
            SecondButton.SetTitle("Network Scan", UIControlState.Normal);
            SecondButton.TouchUpInside += NetworkScanButton_TouchUpInside;
            ConnectButton.Hidden = false;
            ConnectButton.TouchUpInside += ConnectButton_TouchUpInside;
        }

        void CreateRoot()
        {
            Root = new RootElement("Network Definitions")
            {

            };
        }

        /// <summary>
        /// Button indices are Connect 1, Cancel 0 and Network Scan 2. Connect sets only its own
        /// flag.
        /// </summary>
        void ConnectButton_TouchUpInside (object sender, EventArgs e)
        {
            ShouldConnectOnClosing = true;
            UIButtonEventArgs uiButtonArgs = new UIButtonEventArgs (1);
            OnDismissWithButtonIndex(uiButtonArgs);
        }

        /// <summary>
        /// Cancel clears ShouldConnectOnClosing but leaves ShouldPerformNetworkScanOnClosing as it
        /// was.
        /// </summary>
        void CancelButton_TouchUpInside (object sender, EventArgs e)
        {
            ShouldConnectOnClosing = false;
            UIButtonEventArgs uiButtonArgs = new UIButtonEventArgs (0);
            OnDismissWithButtonIndex(uiButtonArgs);
        }

        /// <summary>
        /// Sets only the scan flag; ShouldConnectOnClosing keeps its value.
        /// </summary>
        void NetworkScanButton_TouchUpInside (object sender, EventArgs e)
        {
            ShouldPerformNetworkScanOnClosing = true;
            UIButtonEventArgs uiButtonArgs = new UIButtonEventArgs (2);
            OnDismissWithButtonIndex(uiButtonArgs);
        }
    }
}
