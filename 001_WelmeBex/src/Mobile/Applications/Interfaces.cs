namespace WelmeBex.Mobile.Applications {
    #region Using Directives


    using UIKit;

    #endregion Using Directives


    #region Interfaces

    /// <summary>
    /// Objects that can be deleted
    /// </summary>
    public interface IDeletable {
        /// <summary>
        /// Returns whether the deletion happened. CanDelete reports whether calling this is
        /// allowed.
        /// </summary>
        bool Delete();
        bool CanDelete { get; }
    }


    /// <summary>
    /// Notified when edit mode is switched on or off
    /// </summary>
    public interface IEditModeListener {
        /// <summary>
        /// True when edit mode turns on and false when it turns off.
        /// </summary>
        void EditModeChanged(bool isInEditMode);
    }


    interface IPanelLayoutLocation {
        PanelLayoutLocation Location { get; }
    }


    interface IReloadDashboards {
        /// <summary>
        /// True moves the view to the last dashboard after the reload.
        /// </summary>
        void ReloadDashboards(bool scrollToBottom);
    }


    /// <summary>
    /// Lets a view take or drop the contents bar button.
    /// </summary>
    public interface IShowContentsButton {
        void AddContentsButton(UIBarButtonItem button);
        void RemoveContentsButton();
    }

    #endregion Interfaces
}
