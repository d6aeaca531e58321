/*
 * Holds device and UI helpers: idiom checks, a Mac/simulator check, the HideVIN preference, and a
 * foreground flag that raises an event whenever its value changes.
 */
using System;
using UIKit;
using WelmeBex.Shared;
using CoreGraphics;
using Foundation;
using CoreFoundation;
using WelmeBex.Shared.Localization;
using System.Linq;
using WelmeBex.Utilities;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications
{
    public static partial class UIHelper
    {
        public static string ActionSheetTitle
        {
            get
            {
                // On iPad and other non-phone idioms the title is null, so action sheets show no
                // title there.
                if(UserInterfaceIdiomIsPhone == false)
                    return null;
                else
                    return "Tap On Gauge To View More Details";
            }
        }

        public static bool UserInterfaceIdiomIsPhone
        {
            get
            {
                return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone;
            }
        }

        public static bool UserInterfaceIdiomIsPad
        {
            get
            {
                return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad;
            }
        }

        public static bool IsRunningOnMac
        {
            get
            {
                // True on the simulator as well as when the device model name contains "mac" in
                // any letter case.
                return ObjCRuntime.Runtime.Arch == ObjCRuntime.Arch.SIMULATOR ||
                    UIDevice.CurrentDevice.Model.Contains("mac", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Whether screens hide the vehicle's VIN (the app-wide preference "HideVIN", off by default).
        /// </summary>
        public static bool HideVIN
        {
            get
            {
                // Reads the shared preference store, returning false when "HideVIN" has never been
                // set.
                return PreferenceStore.Shared.GetValueOrDefault("HideVIN", false);
            }
        }

        /// <summary>
        /// Volatile, so reads on any thread see the latest write without locking.
        /// </summary>
        static volatile bool isInForeground;

        internal static event EventHandler<BoolChangedEventArgs> IsInForegroundValueChanged;

        internal static bool IsInForeground
        {
            get { return isInForeground; }
            set
            {
                // The event fires only on a real change; setting the same value twice raises
                // nothing.
                if(isInForeground != value)
                {
                    isInForeground = value;
                    OnIsInForegroundValueChanged(new BoolChangedEventArgs(value));
                }
            }
        }

        static void OnIsInForegroundValueChanged(BoolChangedEventArgs e)
        {
            // The event is static, so handlers receive null as the sender.
            IsInForegroundValueChanged?.Invoke(null, e);
        }
    }
}
