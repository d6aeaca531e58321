namespace WelmeBex.Mobile.Applications.Gauges {
    #region Using Directives

    using System.ComponentModel;

    using UIKit;

    #endregion Using Directives


    #region Enumerations

    enum ArcGaugeLocation {
        Left = 0,
        Right,
        Top,
        Bottom,
        Clockwise,
        Counterclockwise
    }


    /// <summary>
    /// The value of each member equals its number of decimals, from 0 to 3.
    /// </summary>
    enum NumberOfDecimals {

        [Description ("0")]
        Zero = 0,

        [Description ("1")]
        One,

        [Description ("2")]
        Two,

        [Description ("3")]
        Three
    }


    /// <summary>
    /// Where the pointer of an arc gauge points.
    /// </summary>
    enum PointerLocation {
        PointToRoundEnd = 0
    }


    /// <summary>
    /// The shape of the end of an arc gauge's pointer.
    /// </summary>
    enum PointerEndType {
        Round = 0
    }


    /// <summary>
    /// There is one style per ArcGaugeLocation, and both enums use the same order.
    /// </summary>
    enum SGaugeArcBuiltInStyle {
        DarkLeft = 0,
        DarkRight,
        DarkTop,
        DarkBottom,
        Gauge1
    }


    /// <summary>
    /// The Description text is the style name shown in pickers.
    /// </summary>
    enum SGaugeDigitalBuiltInStyle {

        [Description ("Dark")]
        Dark = 0,

        [Description ("Dark White")]
        DarkWhite,

        [Description ("Dark Blue")]
        DarkBlue,

        [Description ("Dark Red")]
        DarkRed,

        [Description ("Light")]
        Light,

        [Description ("Head-Up Display")]
        Hud,

        [Description ("Retro")]
        Retro,

        [Description ("Bubble")]
        Bubble
    }


    enum SGaugeRadialBuiltInStyle {

        [Description ("Dark")]
        Dark = 0,

        [Description ("Dark Fill")]
        DarkFill,

        [Description ("Dark Red Fill")]
        DarkRedFill,

        [Description ("Plain")]
        Plain,

        [Description ("Light")]
        Light
    }


    /// <summary>
    /// Where the ticks of an arc gauge sit.
    /// </summary>
    enum TickLocation {
        Near = 0
    }


    /// <summary>
    /// The value of each member is the factor itself, so casting gives 1 or 1000.
    /// </summary>
    enum ValueMultiplier {

        [Description ("1")]
        x1 = 1,

        [Description ("x1000")]
        x1000 = 1000
    }

    #endregion Enumerations


    #region Interfaces

    interface IOnLongClickListener {
        /// <summary>
        /// Receives the view that was long-pressed.
        /// </summary>
        void OnLongClick(UIView view);

        /// <summary>
        /// Whether long presses are left to the gauges while a page lays itself out.
        /// </summary>
        bool ExemptListeners { get; set; }
    }

    #endregion Interfaces
}
