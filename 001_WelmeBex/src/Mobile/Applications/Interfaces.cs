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

        /// <summary>
        /// Whether edit mode is on.
        /// </summary>
        bool EnabledInEditMode { get; }

        /// <summary>
        /// Turns edit mode on or off.
        /// </summary>
        void SetEnabledInEditMode(bool enabled);
    }


    /// <summary>
    /// A panel that a dashboard page's panel layout sizes: along the page's long axis it spans its share of the
    /// page's cells, along the short axis the cells that the panels of the page share.
    /// </summary>
    interface IDashboardItem {
        /// <summary>
        /// The cells the panel spans along the page's short axis.
        /// </summary>
        float ShortDimensionCells { get; set; }

        /// <summary>
        /// The cells of the page along its long axis.
        /// </summary>
        float RequestedDimLongAxisCells { get; set; }

        /// <summary>
        /// The size of a cell along the page's long axis, in points.
        /// </summary>
        float RequestedDimLongAxisUnitPixels { get; }

        /// <summary>
        /// The panel's length along the page's long axis, in points (after <see cref="LongAxisResizing"/>).
        /// </summary>
        float LongAxisPixels { get; }

        /// <summary>
        /// The panel's length along the page's short axis, in points (after <see cref="LongAxisResizing"/>).
        /// </summary>
        float ShorterDiemensionPixels { get; }

        /// <summary>
        /// Where the panel is in the page's stack of panels, from 1 at the back.
        /// </summary>
        uint ZOrder { get; set; }

        /// <summary>
        /// Whether the layout places the panel.
        /// </summary>
        bool ShouldLayout { get; }

        UIView View { get; }

        /// <summary>
        /// Works the panel's lengths out again from its cells.
        /// </summary>
        void LongAxisResizing();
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
