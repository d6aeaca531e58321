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

        public override void SavePreferences()
        {
            Preferences.Save();
        }
    }

    public class AdvancedPreferencesView : BasePreferencesView
    {
        public AdvancedPreferencesView()
            : base()
        {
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
        }
    }
}
