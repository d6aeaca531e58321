/*
 * Builds one row of a grid from side-by-side labels that wrap words and center their text. Auto
 * Layout pins the row's edges to the first and last labels and spaces the neighbouring labels by
 * the border width. The constructors create the labels before constraining them, because the
 * constraints refer to the label array. Text colour, background colour and font size setters write
 * through to every label, and Reset clears the text and restores the default borders and
 * background.
 */
using System.Linq;
using CoreAnimation;
using CoreGraphics;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public sealed partial class PerformanceFeatureGridRow : UIView
    {
        #region Public Constructors
        public PerformanceFeatureGridRow()
        {
            // The parameterless row has three columns.
            createGridViews(3);
            applyConstraints();
        }

        public PerformanceFeatureGridRow(int numberOfColumns)
        {
            createGridViews(numberOfColumns);
            applyConstraints();
        }
        #endregion

        #region Public Methods
        public void Reset()
        {
            // Clears only the text and styling. The labels and their constraints stay in place.
            foreach (var i in ColumnLabels)
            {
                i.Text = null;
                i.Layer.BorderWidth = BorderWidth;
                i.Layer.BorderColor = DefaultBorderColor.CGColor;
                i.BackgroundColor = DefaultBackgroundColor;
            }
        }
        #endregion

        #region Private Methods
        private void createGridViews(int numberOfColumns)
        {
            // Goes through the overridden setter while ColumnLabels is still null, which is why
            // that setter checks for null. It also makes the row's own layer border transparent.
            BackgroundColor = UIColor.FromWhiteAlpha(0.0f, 0.0f);
            // At least one column is needed, since applyConstraints calls First() and Last(),
            // which throw on an empty array.
            ColumnLabels = new UILabel[numberOfColumns];
            for (var i = 0; i < numberOfColumns; i++)
            {
                ColumnLabels[i] = new UILabel
                {
                    TextAlignment = UITextAlignment.Center,
                    LineBreakMode = UILineBreakMode.WordWrap,
                    Lines = 0,
                    TranslatesAutoresizingMaskIntoConstraints = false
                };
                ColumnLabels[i].SizeToFit();
                // The static defaults are already set here, because static fields are initialised
                // before the first instance is constructed.
                ColumnLabels[i].Layer.BorderWidth = BorderWidth;
                ColumnLabels[i].Layer.BorderColor = DefaultBorderColor.CGColor;

                base.AddSubview(ColumnLabels[i]);
            }

            Reset();
        }

        private void applyConstraints()
        {
            // Only the outer labels are pinned horizontally. No widths are constrained here.
            ColumnLabels.Last().RightAnchor.ConstraintEqualTo(RightAnchor).Active = true;
            ColumnLabels.First().LeftAnchor.ConstraintEqualTo(LeftAnchor).Active = true;

            ColumnLabels.First().TopAnchor.ConstraintEqualTo(TopAnchor).Active = true;
            ColumnLabels.First().BottomAnchor.ConstraintEqualTo(BottomAnchor).Active = true;
            
            // Every label shares the first label's top and bottom, so all columns are as tall as
            // the row.
            for (var i = 0; i < ColumnLabels.Length; i++)
            {
                ColumnLabels[i].TopAnchor.ConstraintEqualTo(ColumnLabels[0].TopAnchor).Active = true;
                ColumnLabels[i].BottomAnchor.ConstraintEqualTo(ColumnLabels[0].BottomAnchor).Active = true;
            }

            // Each label's right edge sits one border width left of the next label's left edge.
            // With three columns this adds constraints between labels 0 and 1 and between labels 1
            // and 2.
            for (var i = 0; i < ColumnLabels.Length - 1; i++)
                ColumnLabels[i].RightAnchor.ConstraintEqualTo(ColumnLabels[i + 1].LeftAnchor, -BorderWidth).Active = true;
        }
        #endregion

        #region Public Properties
        public UILabel[] ColumnLabels
        {
            get { return columnLabels; }
            private set { columnLabels = value; }
        }
        /// <summary>
        /// Stores the colour and applies it to every existing label.
        /// </summary>
        public UIColor TextColor
        {
            set
            {
                textColor = value;
                foreach (var t in ColumnLabels)
                    t.TextColor = value;
            }
        }
        public override UIColor BackgroundColor
        {
            set
            {
                backgroundColor = value;
                // Also uses the row's background colour for the row's own layer border.
                Layer.BorderColor = value.CGColor;
                if (ColumnLabels != null)
                    foreach (var t in ColumnLabels)
                        t.BackgroundColor = value;
            }
        }

        public override CGRect Frame
        {
            set
            {
                base.Frame = value;
            }
        }

        public float FontSize
        {
            set
            {
                fontSize = value;
                // WithSize keeps each label's current font face and changes only its size.
                foreach (var t in ColumnLabels)
                    t.Font = t.Font.WithSize(value);
            }
        }
        #endregion

        #region Member Variables
        #endregion
        
        #region Overridden Methods
        protected override void Dispose(bool disposing)
        {
            // The labels are disposed only for an explicit dispose, but the references are cleared
            // in both cases.
            if (disposing)
                foreach (var t in ColumnLabels)
                {
                    t.Dispose();
                }

            ColumnLabels = null;
            textColor = null;
            backgroundColor = null;
            base.Dispose(disposing);
        }
        #endregion

        internal static readonly UIColor DefaultBackgroundColor = UIColor.FromWhiteAlpha(0f, 0f);
        private static readonly UIColor DefaultBorderColor = UIColor.FromWhiteAlpha(0.5f, 1.0f);
        /// <summary>
        /// Serves both as the width of each label's border and as the gap between neighbouring
        /// labels.
        /// </summary>
        public static readonly float BorderWidth = 1.0f;
        private UILabel[] columnLabels;
        private UIColor textColor;
        private UIColor backgroundColor;
        private float fontSize;
    }
}
