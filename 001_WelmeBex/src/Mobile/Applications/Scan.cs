namespace WelmeBex.Mobile.Applications {
    #region Using Directives

    using System.Xml.Serialization;
    using System.Security.Cryptography;

    using Foundation;

    using WelmeBex.OBD2;
    using WelmeBex.Resources.General;

    #endregion Using Directives
}
