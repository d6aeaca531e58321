/*
 * Shows a finished quarter-mile run as two grids side by side, under a date band and two titles.
 * Distance rows (time and speed at 60, 330, 660 and 1320 feet) are on the left; speed-split rows
 * (times at each QuarterMileSpeed mark) are on the right. UpdateResults clears every cell, then
 * fills the cells from a QuarterMileResults inside update(...); a null result leaves the view
 * cleared. UpdateUIFrames places the labels and border views and computes Height, which reset sets
 * back to zero. updateRowFrames stacks the rows and sets distanceLabelsRequiredWidth, from which
 * UpdateUIFrames sizes the distance border.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UIKit;
using CoreGraphics;

using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    public partial class QuarterMileResultsView : PerformanceFeaturesView
    {
        /// <summary>
        /// Cell indices in a distance row: name, time, speed.
        /// </summary>
        protected enum DistanceRowColumns : int
        {
            DistanceColumn = 0,
            TimeColumn = 1,
            SpeedColumn = 2,
            NumberOfColumns = 3
        }

        /// <summary>
        /// Cell indices in a speed row: speed mark, time.
        /// </summary>
        protected enum SpeedRowColumns : int
        {
            SpeedColumn = 0,
            TimeColumn = 1,
            NumberOfColumns = 2
        }

        /// <summary>
        /// 0.03 screen inches in points, set by the static constructor; used as the grid inset and
        /// row padding.
        /// </summary>
        private static readonly float GridViewInset;
        private static readonly string PerformanceSpeedAndUnitsPlaceholderFormatString;

        /// <summary>
        /// Keyed by the four distances; reset, Dispose and UpdateResults index these keys directly.
        /// </summary>
        private Dictionary<QuarterMileDistance, PerformanceFeatureGridRow> distanceRows;
        /// <summary>
        /// Keyed by the five speed marks Two, Five, Ten, TwentyFive and Fifty.
        /// </summary>
        private Dictionary<QuarterMileSpeed, PerformanceFeatureGridRow> speedRows;

        private UIView distanceBorderView;
        private UIView speedBorderView;

        private UILabel distanceTitleLabel;
        private UILabel speedTitleLabel;

        private UILabel dateLabel;

        /// <summary>
        /// Appended to each speed-at-line string except in the 60 ft row, which shows no speed.
        /// </summary>
        private string resultsSpeedUnits;

        /// <summary>
        /// Inset, plus the width of the widest distance label, plus inset. Set by updateRowFrames
        /// and used to size the distance border.
        /// </summary>
        private float distanceLabelsRequiredWidth;

        /// <summary>
        /// Total height the content needs, set by UpdateUIFrames and zeroed by reset. Example:
        /// TitleHeight 30, SidePadding 10, five speed rows of 60 at scale 2 and an inset of 6 give
        /// 60 + 30 + 150 + 6 = 246.
        /// </summary>
        public float Height { get; private set; }

        protected override void UpdateUIFrames()
        {
            // Half of the extra horizontal margin goes on each side.
            var xMargin = HorizontalMarginAddition / 2;

            var yMargin = SidePadding;

            var halfWidth = Bounds.Size.Width / 2;

            dateLabel.Frame = new CGRect(xMargin, yMargin, Bounds.Width - (2 * xMargin), TitleHeight);

            yMargin += TitleHeight + SidePadding;

            // The distance title is capped at 320 points and centred in the left half: with
            // halfWidth 384 and xMargin 20 it is 320 wide at x 32.
            var distanceTitleWidth = (nfloat)Math.Min(320, halfWidth - xMargin);
            var hmargin = (halfWidth - distanceTitleWidth) / 2;

            distanceTitleLabel.Frame = new CGRect(hmargin, yMargin, distanceTitleWidth, TitleHeight);

            var speedTitleWidth = halfWidth - xMargin;
            // The speed title fills the right half less xMargin, centred: with the same numbers it
            // is 364 wide at x 394.
            hmargin = halfWidth + ((halfWidth - speedTitleWidth) / 2);

            speedTitleLabel.Frame = new CGRect(hmargin, yMargin, speedTitleWidth, TitleHeight);

            // Height is two title bands, three paddings and the taller of the two grids, sized by
            // how many rows are stacked in it at the row height in points.
            Height = (TitleHeight * 2) + (SidePadding * 3) + ((float)(Math.Max(distanceRows.Count, speedRows.Count) * (gridViewRowHeight / UIHelper.ScreenScale)) + GridViewInset);

            // The grids start half a padding below the titles.
            yMargin += TitleHeight + (SidePadding / 2);

            // The distance border's x is chosen so that its width equals
            // distanceLabelsRequiredWidth plus two paddings and it ends at the centre line.
            // halfWidth 384, a label width of 150 and a padding of 10 give x 214 and width 170.
            var tempBorderWidth = halfWidth - distanceLabelsRequiredWidth - (SidePadding * 2);

            // The speed border fills the right half and ends one padding above Height.
            speedBorderView.Frame = new CGRect(halfWidth, yMargin, halfWidth, Height - yMargin - SidePadding);

            distanceBorderView.Frame = new CGRect(tempBorderWidth, yMargin, halfWidth - tempBorderWidth, Height - yMargin - SidePadding);

            UIHelper.SetAllShadows(distanceBorderView, true);
            UIHelper.SetAllShadows(speedBorderView, true);
        }

        protected void createDateLabel()
        {
            dateLabel = new UILabel();
            dateLabel.TextColor = Colors.White;
            dateLabel.TextAlignment = UITextAlignment.Center;
            dateLabel.Text = "";
            dateLabel.BackgroundColor = Colors.BlueBackground;
            dateLabel.Font = Fonts.MainFeatureResultsDateLabel;
            dateLabel.Layer.CornerRadius = 5;
            // MasksToBounds clips the label's background to its rounded corners.
            dateLabel.Layer.MasksToBounds = true;

            AddSubview(dateLabel);
        }

        /// <summary>
        /// Creates only the distance title and its border view; updateRowFrames frames the rows
        /// themselves.
        /// </summary>
        protected void createQuarterMileDistancesView()
        {
            distanceTitleLabel = new UILabel();
            distanceTitleLabel.TextColor = Colors.White;
            distanceTitleLabel.TextAlignment = UITextAlignment.Center;
            distanceTitleLabel.Text = "Results";
            distanceTitleLabel.BackgroundColor = Colors.BlueBackground;
            distanceTitleLabel.Font = Fonts.MainFeatureResultsTitle;

            AddSubview(distanceTitleLabel);

            distanceBorderView = new UIView();
            distanceBorderView.Layer.CornerRadius = 5;
            distanceBorderView.ClipsToBounds = true;

            AddSubview(distanceBorderView);
        }

        /// <summary>
        /// Creates only the speed title and its border view, in the same way as for distances.
        /// </summary>
        protected void createQuarterMileSpeedsView()
        {
            speedTitleLabel = new UILabel();
            speedTitleLabel.TextColor = Colors.White;
            speedTitleLabel.TextAlignment = UITextAlignment.Center;
            speedTitleLabel.Text = "Speed";
            speedTitleLabel.BackgroundColor = Colors.BlueBackground;
            speedTitleLabel.Font = Fonts.MainFeatureResultsTitle;

            AddSubview(speedTitleLabel);

            speedBorderView = new UIView();
            speedBorderView.Layer.CornerRadius = 5;
            speedBorderView.ClipsToBounds = true;

            AddSubview(speedBorderView);
        }

        /// <summary>
        /// Stores the results, clears everything, and fills the grids when results is not null. The
        /// 60 ft row gets a time only, and 330 ft is filled only when present. 660 ft, 1320 ft and
        /// all five speed marks are read without a ContainsKey check, so results must contain them
        /// or the indexer throws.
        /// </summary>
        public void UpdateResults(QuarterMileResults results)
        {
            LastQuarterMileResults = results;

            reset();

            if (results != null)
            {
                update(() =>
                {
                    dateLabel.Text = results.DateCompletedString;

                    if (results.Distances.ContainsKey(QuarterMileDistance.Feet60))
                    {
                        updateDistanceTimeSpeed(QuarterMileDistance.Feet60, results.Distances[QuarterMileDistance.Feet60].TimeString, "");
                    }

                    if (results.Distances.ContainsKey(QuarterMileDistance.Feet330))
                    {
                        updateDistanceTimeSpeed(QuarterMileDistance.Feet330, results.Distances[QuarterMileDistance.Feet330].TimeString,
                            results.Distances[QuarterMileDistance.Feet330].SpeedAtLineString + resultsSpeedUnits);
                    }

                    updateDistanceTimeSpeed(QuarterMileDistance.Feet660, results.Distances[QuarterMileDistance.Feet660].TimeString,
                            results.Distances[QuarterMileDistance.Feet660].SpeedAtLineString + resultsSpeedUnits);

                    // Replace binds to resultsSpeedUnits alone, not to the concatenation. Only the
                    // unit text has the full mile name swapped for its abbreviation before it is
                    // appended.
                    updateDistanceTimeSpeed(QuarterMileDistance.Feet1320, results.Distances[QuarterMileDistance.Feet1320].TimeString,
                                        results.Distances[QuarterMileDistance.Feet1320].SpeedAtLineString + resultsSpeedUnits
                                        .Replace(UnitLength.LocalizedString(UnitLength.Mile), UnitLength.AbbreviatedLocalizedString(UnitLength.Mile)));

                    updateTimeSpeedSplit(QuarterMileSpeed.Two, results.Speeds[QuarterMileSpeed.Two].TimeString);
                    updateTimeSpeedSplit(QuarterMileSpeed.Five, results.Speeds[QuarterMileSpeed.Five].TimeString);
                    updateTimeSpeedSplit(QuarterMileSpeed.Ten, results.Speeds[QuarterMileSpeed.Ten].TimeString);
                    updateTimeSpeedSplit(QuarterMileSpeed.TwentyFive, results.Speeds[QuarterMileSpeed.TwentyFive].TimeString);
                    updateTimeSpeedSplit(QuarterMileSpeed.Fifty, results.Speeds[QuarterMileSpeed.Fifty].TimeString);
                });
            }
        }

        /// <summary>
        /// Sets the time and speed cells of one distance row; the name cell is left as it is.
        /// </summary>
        private void updateDistanceTimeSpeed(QuarterMileDistance distance, string time, string speed)
        {
            distanceRows[distance].DataRows[0].SetColumnText((int)DistanceRowColumns.TimeColumn, time);
            distanceRows[distance].DataRows[0].SetColumnText((int)DistanceRowColumns.SpeedColumn, speed);
        }

        /// <summary>
        /// Sets only the time cell of a speed row.
        /// </summary>
        private void updateTimeSpeedSplit(QuarterMileSpeed speed, string time)
        {
            speedRows[speed].DataRows[0].SetColumnText((int)SpeedRowColumns.TimeColumn, time);
        }

        /// <summary>
        /// Clears the date, every cell of all nine rows, and Height, so nothing from a previous
        /// result remains.
        /// </summary>
        private void reset()
        {
            dateLabel.Text = "";

            distanceRows[QuarterMileDistance.Feet60].DataRows[0].ResetColumns();
            distanceRows[QuarterMileDistance.Feet330].DataRows[0].ResetColumns();
            distanceRows[QuarterMileDistance.Feet660].DataRows[0].ResetColumns();
            distanceRows[QuarterMileDistance.Feet1320].DataRows[0].ResetColumns();

            speedRows[QuarterMileSpeed.Two].DataRows[0].ResetColumns();
            speedRows[QuarterMileSpeed.Five].DataRows[0].ResetColumns();
            speedRows[QuarterMileSpeed.Ten].DataRows[0].ResetColumns();
            speedRows[QuarterMileSpeed.TwentyFive].DataRows[0].ResetColumns();
            speedRows[QuarterMileSpeed.Fifty].DataRows[0].ResetColumns();

            Height = 0f;
        }

        /// <summary>
        /// Frames both grids: distance rows run down the left half and speed rows down the right,
        /// one row height apart, starting one inset from the top.
        /// </summary>
        private void updateRowFrames()
        {
            // Row height in points: 60 at scale 2 gives 30.
            var validGridViewRowHeight = gridViewRowHeight / UIHelper.ScreenScale;

            var currentRowY = GridViewInset;

            // The longest distance name by character count is chosen, starting from the 60 ft
            // name, and then measured in the results font.
            var distancePlaceholderString = QuarterMileDistance.Feet60.LocalizedLongString;

            foreach (var curDistance in distanceRows.Keys)
            {
                if(curDistance.LocalizedLongString.Length > distancePlaceholderString.Length)
                {
                    distancePlaceholderString = curDistance.LocalizedLongString;
                }
            }

            // Example: a 120-point label with an inset of 6 gives 132.
            distanceLabelsRequiredWidth = (float)(GridViewInset + UIHelper.NSStringSize(distancePlaceholderString, Fonts.MainFeatureResultsDistances).Width + GridViewInset);

            foreach (var row in distanceRows.Values)
            {
                // Every distance row reserves the same label width, so the time and speed columns
                // line up.
                row.SetHorizontalMargin(GridViewInset * 2, UIHelper.NSStringSize(distancePlaceholderString, Fonts.MainFeatureResultsDistances).Width);
                row.SetHorizontalPadding(GridViewInset, GridViewInset);

                row.Frame = new CGRect(GridViewInset, currentRowY, Bounds.Size.Width / 2 - GridViewInset / 2, validGridViewRowHeight);

                currentRowY += validGridViewRowHeight;
            }

            currentRowY = GridViewInset;
            foreach (var row in speedRows.Values)
            {
                // Speed rows get a margin of half the width minus one inset: 378 for a 768-point
                // view with an inset of 6.
                row.SetHorizontalMargin((Bounds.Size.Width / 2) + GridViewInset - (GridViewInset * 2));
                row.SetHorizontalPadding(GridViewInset, GridViewInset);

                // Right-half rows start half an inset past the centre and are half the width less
                // half an inset wide.
                row.Frame = new CGRect((Bounds.Size.Width / 2) + (GridViewInset / 2), currentRowY, Bounds.Size.Width / 2 - GridViewInset / 2, validGridViewRowHeight);

                currentRowY += validGridViewRowHeight;
            }
        }

        /// <summary>
        /// Disposes all nine rows, the border views and the labels, then the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (distanceRows != null)
            {
                distanceRows[QuarterMileDistance.Feet60].Dispose();
                distanceRows[QuarterMileDistance.Feet330].Dispose();
                distanceRows[QuarterMileDistance.Feet660].Dispose();
                distanceRows[QuarterMileDistance.Feet1320].Dispose();

                distanceRows.Clear();
                distanceRows = null;
            }

            if (speedRows != null)
            {
                speedRows[QuarterMileSpeed.Two].Dispose();
                speedRows[QuarterMileSpeed.Five].Dispose();
                speedRows[QuarterMileSpeed.Ten].Dispose();
                speedRows[QuarterMileSpeed.TwentyFive].Dispose();
                speedRows[QuarterMileSpeed.Fifty].Dispose();

                speedRows.Clear();
                speedRows = null;
            }

            distanceBorderView.SafeDispose();
            distanceBorderView = null;

            speedBorderView.SafeDispose();
            speedBorderView = null;

            distanceTitleLabel.SafeDispose();
            distanceTitleLabel = null;

            speedTitleLabel.SafeDispose();
            speedTitleLabel = null;

            dateLabel.SafeDispose();
            dateLabel = null;

            base.Dispose(disposing);
        }

        static QuarterMileResultsView()
        {
            // Both statics are computed once, when the class is first used.
            GridViewInset = WelmeBex.Utilities.SolutionAssembly.DistanceMethods.DistanceMethods.ConvertScreenInchesToScreenPoints(0.03f);
            PerformanceSpeedAndUnitsPlaceholderFormatString = WelmeBex.Utilities.Strings.KeyValue.LocalizedValue("Performance Speed And Units Placeholder Format");
        }
    }
}
