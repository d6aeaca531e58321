namespace WelmeBex.Mobile.Applications {
    #region Using Directives

    using System.Reflection;

    using Foundation;

    using WelmeBex.OBD2;

    #endregion Using Directives


    #region Enumerations

    enum ConnectionMode {

        [ObfuscationAttribute (Exclude=true)]
        [WelmeBex.Resources.General.GeneralResourcefulDescription (WelmeBex.Resources.General.StringsKeys.EnumConnectionMode_Manual)]
        Manual = 0,

        [ObfuscationAttribute (Exclude=true)]
        [WelmeBex.Resources.General.GeneralResourcefulDescription (WelmeBex.Resources.General.StringsKeys.EnumConnectionMode_Automatic)]
        Automatic
	}


    enum Language {

        /// <summary>
        /// Automatic uses the ConnectionMode Automatic key, so both show the same text; English has
        /// no description attribute.
        /// </summary>
        [ObfuscationAttribute (Exclude=true)]
        [WelmeBex.Resources.General.GeneralResourcefulDescription (WelmeBex.Resources.General.StringsKeys.EnumConnectionMode_Automatic)]
        Automatic,

        [ObfuscationAttribute (Exclude=true)]
        English
    }

	#endregion Enumerations

}
