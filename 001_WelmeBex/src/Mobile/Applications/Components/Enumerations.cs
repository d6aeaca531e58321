namespace WelmeBex.Mobile.Applications.Components {
    #region Using Directives

    using System.ComponentModel;
    using System.Reflection;

    #endregion Using Directives


    #region Enumerations

    public enum SensorType {
        Accelerometer = 0
    }


    /// <summary>
    /// Values count up from 0 in declaration order, so a member inserted mid-list changes the value
    /// of every member after it.
    /// </summary>
    enum WifiDeviceType {

        [Description ("ELM327 Generic")]
        [ObfuscationAttribute (Exclude=true)]
        Elm327Generic = 0,

        [Description ("OBDLink MX Wi-Fi")]
        [ObfuscationAttribute (Exclude=true)]
        OBDLinkMXWifi,

        [Description ("OBDLink Wi-Fi")]
        [ObfuscationAttribute (Exclude=true)]
        OBDLinkWifi,

        [Description ("Kiwi Wi-Fi")]
        [ObfuscationAttribute (Exclude=true)]
        KiwiWifi,

        [Description ("OBDKey WLAN")]
        [ObfuscationAttribute (Exclude=true)]
        OBDKeyWLAN,

        [Description ("Custom")]
        [ObfuscationAttribute (Exclude=true)]
        Custom
    }

    #endregion Enumerations
}
