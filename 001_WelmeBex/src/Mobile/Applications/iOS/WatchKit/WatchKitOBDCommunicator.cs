namespace WelmeBex.Mobile.Applications.iOS.WatchKit {
    #region Using Directives


    using WelmeBex.OBD2;
    #endregion  Using Directives
}
