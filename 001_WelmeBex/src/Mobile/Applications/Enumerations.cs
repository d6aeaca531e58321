namespace WelmeBex.Mobile.Applications {
    #region Using Directives

    using System.Reflection;

    #endregion Using Directives


    #region Enumerations

    /// <summary>
    /// None is 0, so a default or zeroed value means no smoothing.
    /// </summary>
    enum DashboardGaugeSmoothing {

        [ObfuscationAttribute (Exclude=true)]
        [WelmeBex.Resources.General.GeneralResourcefulDescription (WelmeBex.Resources.General.StringsKeys.EnumDashboardGaugeSmoothing_None)]
        None = 0,

        [ObfuscationAttribute (Exclude=true)]
        [WelmeBex.Resources.General.GeneralResourcefulDescription (WelmeBex.Resources.General.StringsKeys.EnumDashboardGaugeSmoothing_Low)]
        Low,

        [ObfuscationAttribute (Exclude=true)]
        [WelmeBex.Resources.General.GeneralResourcefulDescription (WelmeBex.Resources.General.StringsKeys.EnumDashboardGaugeSmoothing_Medium)]
        Medium,

        [ObfuscationAttribute (Exclude=true)]
        [WelmeBex.Resources.General.GeneralResourcefulDescription (WelmeBex.Resources.General.StringsKeys.EnumDashboardGaugeSmoothing_High)]
        High
    }


    enum DashboardItemType {

        /// <summary>
        /// RadialGauge, being 0, is the default gauge kind.
        /// </summary>
        [ObfuscationAttribute (Exclude=true)]
        RadialGauge = 0,

        [ObfuscationAttribute (Exclude=true)]
        DigitalGauge,

        [ObfuscationAttribute (Exclude=true)]
        ArcGauge
    }


    /// <summary>
    /// A selector's default value is NotCopiedOrLinked (0); Copied is 1 and Linked is 2.
    /// </summary>
    enum DashboardSelectorSelectionStates {
        NotCopiedOrLinked = 0,
        Copied,
        Linked
    }


    /// <summary>
    /// The order runs from settings through performance, and Settings is 0; then come the screens
    /// that the home screen's tiles and menu open.
    /// </summary>
    enum DorsaRioPage {
        SettingsPage = 0,
        DiagnosticsPage,
        MonitorsPage,
        DashboardPage,
        MapsPage,
        LogsPage,
        PerformancePage,
        /// <summary>
        /// Numbering continues past PerformancePage (6), so Main is 7 and DemonSim is 17;
        /// reordering members changes these values.
        /// </summary>
        Main,
        Help,
        FaultCodes,
        ClearCodes,
        LiveData,
        FreezeFrame,
        MonitorStatus,
        PlotControl,
        DemonDevice,
        DriveRecord,
        DemonSim
    }

    #endregion Enumerations
}
