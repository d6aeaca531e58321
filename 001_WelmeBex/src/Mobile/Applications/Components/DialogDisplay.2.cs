namespace WelmeBex.Mobile.Applications.Components {

    #region Using Directives

    using System;

    #endregion Using Directives


    #region Enumerations

    /// <summary>
    /// Each id names one dialog, so Show, SetMessage and Dismiss act on the dialog with the same
    /// id.
    /// </summary>
    enum DialogId {
        ConnectionProgress = 0,
        CommunicationError,
        ConnectionFailure,
        Error,
        DemoModeConnected
    }

    #endregion Enumerations


    #region Interfaces

    interface IDialogDisplay {
        void Show(DialogId dialogId, string message);
        /// <summary>
        /// Shows the dialog for an exception instead of a text message.
        /// </summary>
        void Show(DialogId dialogId, Exception ex);
        void SetMessage(DialogId dialogId, string message);
        void Dismiss(DialogId dialogId);
        /// <summary>
        /// Plays the introduction video again.
        /// </summary>
        void PlayVideo();
    }

    #endregion Interfaces
}
