namespace WelmeBex.Mobile.Applications.Diagnostics {
    #region Using Directives


    #endregion Using Directives


    #region Enumerations

    /// <summary>
    /// These are the sections of a diagnostic report, and each one has its own DiagnosticItemState.
    /// </summary>
    enum DiagnosticItem {
        MonitorStatus = 0,
        TroubleCodes,
        FreezeFrame,
        Service05,
        Service06,
        Service09,
        PidResults
    }


    /// <summary>
    /// Unknown is 0, so an item that has not been set yet reads as unknown.
    /// </summary>
    enum DiagnosticItemState {
        Unknown = 0,
        NotAvailable,
        InProgress,
        Available,
        NotSupported
    }

    #endregion Enumerations


    #region Interfaces

    interface IDiagnosticReportView {
        /// <summary>
        /// Sets the data and the state of an item in one call. SetItemState changes only the state.
        /// </summary>
        void SetItemData(DiagnosticItem item, DiagnosticItemState state, object itemData);
        void SetItemState(DiagnosticItem item, DiagnosticItemState itemState);
    }

    #endregion Interfaces
}
