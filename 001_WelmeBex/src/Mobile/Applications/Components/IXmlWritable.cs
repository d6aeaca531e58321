namespace WelmeBex.Mobile.Applications.Components {
    #region Using Directives

    using System.Globalization;
    using System.Xml;

    #endregion Using Directives


    /// <summary>
    /// Objects that can be written to and read from XML
    /// </summary>
    interface IXmlWritable {
        /// <summary>
        /// The same culture should be passed to ToXml and FromXml so that numbers and dates read
        /// back as they were written.
        /// </summary>
        void ToXml(XmlWriter writer, CultureInfo cultureInfo);
        void FromXml(XmlNode xmlNode, CultureInfo cultureInfo);
    }
}
