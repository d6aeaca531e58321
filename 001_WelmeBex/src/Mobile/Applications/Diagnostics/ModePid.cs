namespace WelmeBex.Mobile.Applications.Diagnostics
{
    /// <summary>
    /// Where a diagnostic item's request is sent: the CAN identifiers it goes to.
    /// </summary>
    class ModePid
    {
        /// <summary>
        /// The OBD-II functional (broadcast) request identifier, which all the vehicle's emissions ECUs answer.
        /// </summary>
        internal const int FunctionalRequestId = 0x7DF;

        /// <summary>
        /// A request sent to the identifier.
        /// </summary>
        internal ModePid(int txCanId)
        {
            TxCanId = txCanId;
            TxCanIdentifiers = new[] { txCanId };
        }

        /// <summary>
        /// The identifier the request is sent to.
        /// </summary>
        internal int TxCanId { get; }

        /// <summary>
        /// All the identifiers the request is sent to.
        /// </summary>
        internal int[] TxCanIdentifiers { get; }
    }
}
