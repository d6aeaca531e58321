namespace WelmeBex.Mobile.Applications {
    #region Using Directives

    using System.Xml.Serialization;

    using CoreBluetooth;

    using Foundation;

    using WelmeBex.OBD2;
    using WelmeBex.Resources.General;

    using UIKit;

    #endregion Using Directives

}
