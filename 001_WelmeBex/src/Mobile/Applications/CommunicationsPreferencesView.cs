using System;

using CoreBluetooth;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Resources;

#if PLUSID
using PlusID.iOS;
#endif

using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    public abstract class BasePreferencesView : BaseDialogViewController
    {
        public abstract void SavePreferences();

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            configureNewRoot();
        }

        public override void ViewWillDisappear(bool animated)
        {
            SavePreferences();

            base.ViewWillDisappear(animated);
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        private void configureNewRoot()
        {
            Root = new BaseRootElement(Title);
        }

        /// <summary>
        /// A switch row that stores its preference each time it is turned.
        /// </summary>
        protected BooleanElement CreatePreferenceElement(string caption, bool value, Action<bool> store)
        {
            BooleanElement element = new BooleanElement(caption, value);
            element.ValueChanged += (sender, e) => StorePreference(() => store(element.Value));
            return element;
        }

        /// <summary>
        /// Stores a preference; one whose key is not known (null) cannot be stored, and the user is told why.
        /// </summary>
        internal static void StorePreference(Action store)
        {
            try
            {
                store();
            }
            catch (ArgumentNullException ex)
            {
                DialogHelper.Instance.ShowNotification("Preference Not Saved", ex.Message, "OK");
            }
        }
    }

    public class CommunicationsPreferencesView : BasePreferencesView
    {
        public CommunicationsPreferencesView()
            : base()
        {
            Title = Strings.CommunicationsPreferencesViewControllerTitle;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // The Wi-Fi adapter's address and port are those of the scan tool's communication settings; a port
            // that is not a number is no port (0).
            WiFiPortDescriptor port = Components.Settings.Instance.CommunicationSettings.Port;
            EntryElement addressElement = new EntryElement(Strings.WifiIpAddress, "127.0.0.1", port.IPAddress);
            addressElement.Changed += (sender, e) => port.IPAddress = addressElement.Value;
            EntryElement portElement = new EntryElement(Strings.WifiPort, "35000", port.TcpPort.ToString(System.Globalization.CultureInfo.InvariantCulture));
            portElement.Changed += (sender, e) =>
            {
                uint tcpPort;
                port.TcpPort = uint.TryParse(portElement.Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out tcpPort) ? tcpPort : 0u;
            };
            Root.Add(new Section { addressElement, portElement });
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void ViewDidDisappear(bool animated)
        {
            base.ViewDidDisappear(animated);
        }

        public override void SavePreferences()
        {
            Preferences.Save();
        }

        private void HandleMenuButtonClicked(object sender, EventArgs e)
        {
        }

        private void updateBluetoothLEDevices()
        {
        }
    }

    public class UnitsPreferencesView : BasePreferencesView
    {
        public UnitsPreferencesView()
            : base()
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            _unitsRadioGroup = new RadioGroup(0);

            Root = new RootElement(Strings.UnitsPreferencesViewControllerTitle, _unitsRadioGroup)
            {
                new Section
                {
                    new RadioElement(UnitSystem.Standard.ToString()),
                    new RadioElement(UnitSystem.Metric.ToString()),
                },
            };
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            selectUnitRadioGroupIndex(Preferences.Current.UnitSystem);

            ReloadData();
        }

        private RadioGroup _unitsRadioGroup;

        public override void SavePreferences()
        {
            Preferences.Current.UnitSystem = (_unitsRadioGroup.Selected == 0) ? UnitSystem.Standard : UnitSystem.Metric;

            Preferences.Save();
        }

        private void selectUnitRadioGroupIndex(UnitSystem unitSystem)
        {
            switch (unitSystem)
            {
                case UnitSystem.Standard:
                    _unitsRadioGroup.Selected = 0;
                    break;

                default:
                case UnitSystem.Metric:
                    _unitsRadioGroup.Selected = 1;
                    break;
            }
        }

        private void HandleMenuButtonClicked(object sender, EventArgs e)
        {
        }

    }

    public class GeneralPreferencesView : BasePreferencesView
    {
        public GeneralPreferencesView()
            : base()
        {
        }

        private RadioGroup autoDetectRadioGroup;

        /// <summary>
        /// Whether the vehicle's manufacturer support is looked for as it connects, and the switches of the general
        /// preferences, each stored as it is turned (they start off: nothing stored can be read under their keys).
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            GeneralPreferences general = Preferences.Current.General;
            autoDetectRadioGroup = new RadioGroup((int)general.AutoDetect);

            Root = new RootElement(Title, autoDetectRadioGroup)
            {
                new Section("Auto Detect")
                {
                    new RadioElement(AutoDetectPreferences.Never.ToString()),
                    new RadioElement(AutoDetectPreferences.Always.ToString()),
                },
                new Section()
                {
                    CreatePreferenceElement("Show Tips", false, v => general.ShowTipsEnabled = v),
                    CreatePreferenceElement("Keep Screen On", false, v => general.KeepScreenOn = v),
                    CreatePreferenceElement("Start On Dashboard Page", false, v => general.StartOnDashboardPage = v),
                    CreatePreferenceElement("Hide Status Bar", false, v => general.HideStatusBar = v),
                    CreatePreferenceElement("Hide Communication Errors", false, v => general.DoNotShowCommunicationErrorsDialog = v),
                    CreatePreferenceElement("Debug Log", false, v => general.DebugEnabled = v),
                },
            };
        }

        public override void SavePreferences()
        {
            Preferences.Current.General.AutoDetect = (AutoDetectPreferences)autoDetectRadioGroup.Selected;

            Preferences.Save();
        }
    }

    public class AdvancedPreferencesView : BasePreferencesView
    {
        public AdvancedPreferencesView()
            : base()
        {
        }

        /// <summary>
        /// The switch of J1850 safe mode on Wi-Fi interfaces (off: nothing stored can be read under its key).
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            BooleanElement disableJ1850SafeModeElement = new BooleanElement("Disable J1850 Safe Mode", false);
            disableJ1850SafeModeElement.ValueChanged += DisableJ1850SafeModeElement_ValueChanged;
            Root.Add(new Section() { disableJ1850SafeModeElement });
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void SavePreferences()
        {
            Preferences.Save();
        }

        private void DisableJ1850SafeModeElement_ValueChanged(object sender, EventArgs e)
        {
            StorePreference(() => Preferences.Current.General.DisableJ1850SafeMode = ((BooleanElement)sender).Value);
        }
    }
}
