namespace WelmeBex.Mobile.Applications.Logs {
    #region Using Directives

    using System.Reflection;

    #endregion Using Directives


    #region Enumerations

    /// <summary>
    /// Offset is 0 and is the default axis layout.
    /// </summary>
    enum YAxisPosition {

        [ObfuscationAttribute (Exclude=true)]
        Offset = 0,

        [ObfuscationAttribute (Exclude=true)]
        Stacked,

        /// <summary>
        /// The axis stands on the left of the graph.
        /// </summary>
        Left,

        /// <summary>
        /// The axis stands on the right of the graph.
        /// </summary>
        Right
    }

    #endregion Enumerations
}
