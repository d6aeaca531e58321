namespace WelmeBex.Mobile.Applications.iOS.WatchKit {
    #region Using Directives


    using Foundation;

    #endregion
}
