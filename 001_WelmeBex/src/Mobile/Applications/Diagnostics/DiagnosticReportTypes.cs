namespace WelmeBex.Mobile.Applications.Diagnostics {
    #region Using Directives


    #endregion Using Directives


    #region Enumerations

    /// <summary>
    /// These are the sections of a diagnostic report (each a <see cref="DiagnosticItem"/>), and each one has its own
    /// DiagnosticItemState.
    /// </summary>
    enum DiagnosticItemKind {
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
        NotSupported,
        /// <summary>The report can be read.</summary>
        ReadyToScan,
        /// <summary>The item (or the report) is being read.</summary>
        ReadingResult,
        /// <summary>The item is selected, and read in its turn.</summary>
        SelectedForScan,
        /// <summary>The read was stopped (cancelled, or nothing could be read).</summary>
        ReadTerminated,
        /// <summary>No report has been read yet.</summary>
        Waiting
    }

    #endregion Enumerations


    #region Interfaces

    interface IDiagnosticReportView {
        /// <summary>
        /// Sets the data and the state of an item in one call. SetItemState changes only the state.
        /// </summary>
        void SetItemData(DiagnosticItem item, DiagnosticItemState state, object itemData);
        void SetItemState(DiagnosticItem item, DiagnosticItemState itemState);

        /// <summary>
        /// A read of the report begins.
        /// </summary>
        void ScanInitialized();

        /// <summary>
        /// Shows the report's items.
        /// </summary>
        void SetReport(DiagnosticReport report);

        /// <summary>
        /// Where the view shows the item (item may be replaced by the view's own); null when it does not show it.
        /// </summary>
        IPanelLayoutLocation GetGaugeViewLocationForItem(ref DiagnosticItem item);

        /// <summary>
        /// The state of the whole report.
        /// </summary>
        DiagnosticItemState ReportState { set; }

        /// <summary>
        /// Shows the report's state again.
        /// </summary>
        void UpdateView();

        /// <summary>
        /// The read of the report has ended.
        /// </summary>
        void LoadComplete();
    }

    #endregion Interfaces
}
