namespace WelmeBex.Mobile.Applications {
    #region Using Directives


    using Foundation;

    #endregion Using Directives
}
