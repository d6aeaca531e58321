namespace WelmeBex.Mobile.Applications.Components {

    #region Using Directives

    using System;
    using System.Collections.Generic;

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
        DemoModeConnected,
        Warning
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
        /// <summary>
        /// Dismisses every dialog the display shows.
        /// </summary>
        void Dismiss();
        /// <summary>
        /// Takes the dialogs off the screen for now (ReadAndResetTemporaryFlag then reads true), then runs the callback on the main thread.
        /// </summary>
        void HideAndExecuteFinalCallback(Action finalCallback);
        /// <summary>
        /// Dismisses every dialog, then runs the callback on the main thread.
        /// </summary>
        void DismissAndExecuteFinalCallback(Action finalCallback);
        /// <summary>
        /// Whether the dialogs were hidden for now since the last read; reading clears it.
        /// </summary>
        bool ReadAndResetTemporaryFlag { get; }
        /// <summary>
        /// Shows how far the work of the progress dialog (ConnectionProgress) has come.
        /// </summary>
        void DisplayProgress(int percent, string message);
        /// <summary>
        /// The title of the progress dialog (ConnectionProgress) on screen.
        /// </summary>
        string Title { set; }
        /// <summary>
        /// Shows an error message (DialogId.Error).
        /// </summary>
        void ShowErrorDialog(string message);
        /// <summary>
        /// Shows a dialog that offers a choice of actions; choosing one closes the dialog and runs it.
        /// </summary>
        void ShowActions(DialogId dialogId, string title, string message, IList<ActionListModalItem> items);
    }

    #endregion Interfaces
}
