/*
 * Base view for the performance screens. It clips its subviews, calls UpdateUIFrames whenever an
 * assigned frame changes width, and keeps SpeedUnits in step with the preferred unit system
 * through a static change event. It also holds shared sizing constants and write-only layout
 * fields for subclasses to use.
 */
using System;
using CoreGraphics;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using UIKit;
using Context=WelmeBex.OBD2.Context;

namespace WelmeBex.Mobile.Applications
{
    public class PerformanceFeaturesView : UIView 
    {
        #region Constructors
        public PerformanceFeaturesView(CGRect frame) : base(frame)
        {
            ClipsToBounds = true;
            // The event is static, so Dispose removes the handler again; otherwise the event would
            // keep this view reachable.
            PreferencesHelper.UnitSystemChanged += HandleUnitSystemChanged;
        }
        #endregion
        
        #region Overridden Methods
        public override CGRect Frame
        {
            set
            {
                // Only the width is compared. For example, going from 320×480 to 320×400 skips the
                // relayout, while going to 480×320 triggers it.
                var oldWidth = Frame.Width;

                base.Frame = value;
                
                if (oldWidth != value.Width)
                {
                    UpdateUIFrames();
                }
            }
        }
        #endregion

        #region Protected Methods
        protected virtual void UpdateUIFrames() {}

        protected void SetButtonColor(UIButton button, UIColor color)
        {
            button.BackgroundColor = color;
            // The highlighted title colour is derived from the button's background colour.
            button.SetTitleColor(color.HighlightColorFromColor(), UIControlState.Highlighted);
        }
        #endregion
        #region Internal Properties

        /// <summary>
        /// These setters are write-only, and the stored values are read only by code in this type.
        /// </summary>
        internal nfloat GapBetweenButtonsAndStatusLabel
        {
            set { gapBetweenButtonsAndStatusLabel = value; }
        }

        internal float ButtonHeight
        {
            set { buttonHeight = value; }
        }

        internal float StatusLabelHeight
        {
            set { statusLabelHeight = value; }
        }

        internal float GridViewRowHeight
        {
            set { gridViewRowHeight = value; }
        }

        internal float TitleLabelFontSize
        {
            set { titleLabelFontSize = value; }
        }

        #endregion

        #region Protected Methods
        protected override void Dispose(bool disposing)
        {
            PreferencesHelper.UnitSystemChanged -= HandleUnitSystemChanged;

            base.Dispose(disposing);
        }

        #region handlers

        virtual protected void HandleUnitSystemChanged(object sender, UnitSystemChangedEventArgs e)
        {
            // Standard units give the miles-per-hour abbreviation and any other system gives
            // kilometres per hour. SpeedUnits stays null until the first change event arrives.
            SpeedUnits = PreferencesHelper.DisplayUnitSystem == UnitSystem.Standard ? Context.SIBMilesPerHourAbbreviation : Context.SIBKilometresPerHourAbbreviation;
        }
        #endregion
        #endregion
       
        #region Public Members
        /// <summary>
        /// Public, static and writable, so one value is shared by every performance view.
        /// </summary>
        public static float ContentInset = 7;
        #endregion

        #region Protected Members
        protected static readonly float MinimumButtonHeight = 45;
        protected static readonly float MaximumButtonHeight = 75;
        protected static readonly float MaximumStatusLabelHeight = 60;
        protected static readonly float MaximumGridViewRowHeight = 30;
        protected static readonly float MinimumGapBetweenStatusLabelAndButtons = 20;
        protected static readonly float FrameHeightForMinimumGapBetweenButtonsAndGridView = 470;
        protected static readonly float GridInset = 1.0f;
        /// <summary>
        /// Evaluates to 1, because GridInset is declared, and therefore initialised, on the line
        /// before.
        /// </summary>
        protected static readonly float GridViewSeparatorHeight = GridInset;
        protected static readonly nfloat ButtonSpacing = 5;
        protected static readonly float DefaultTitleLabelFontSize = 24;
        protected static readonly float TitleLabelBottomMargin = 10;
        /// <summary>
        /// The value is copied from MainView when this type is initialised.
        /// </summary>
        protected static readonly float SidePadding = MainView.SidePadding;
        protected string SpeedUnits;
        protected float FontSize;
        protected float ButtonFontSize;
        protected float StatusLabelFontSize;

        internal static readonly UIColor DefaultButtonBackgroundColor = UIColor.FromRGB(5, 113, 176);
        #endregion

        #region Private Members
        private nfloat gapBetweenButtonsAndStatusLabel;

        internal float buttonHeight;
        private float statusLabelHeight;
        internal float gridViewRowHeight;
        private float titleLabelFontSize;

        #endregion
    }
}
