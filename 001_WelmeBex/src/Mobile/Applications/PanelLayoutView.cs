/*
 * A UIView that hosts dashboard item views, sizing them in LayoutSubviews and numbering their
 * ZOrder as they are added or brought forward. Layout makes every item's short dimension equal the
 * largest requested among them. It sizes the long axis from the frame's longer side and places the
 * long axis vertically when the frame is taller than wide. An optional centred label shows
 * EmptyText and is visible only when no item asks for any cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UIKit;
using Foundation;
using CoreGraphics;

using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Mobile.Applications.Components;

namespace WelmeBex.Mobile.Applications
{
    internal class PanelLayoutView : UIView
    {
        private bool alwaysUsePortraitOrientation;

        public PanelLayoutView(CGRect frame) : base(frame)
        {
        }

        public PanelLayoutView(CGRect frame, bool alwaysUsePortraitOrientation) : base(frame)
        {
            this.alwaysUsePortraitOrientation = alwaysUsePortraitOrientation;
        }

        /// <summary>
        /// True for a portrait frame; LayoutSubviews then puts each item's long axis on its height.
        /// </summary>
        public bool Transpose {
            get { return Frame.Height > Frame.Width; }
        }

        PanelTextView emptyTextView;
        string emptyText;

        /// <summary>
        /// Each set replaces the previous label. Null removes it without a replacement, while an
        /// empty string still creates one. With a 320x480 frame and a 200x36 label, the label's
        /// origin is (60, 222).
        /// </summary>
        public string EmptyText {
            set {
                emptyText = value;

                if ( emptyTextView != null )
                {
                    emptyTextView.RemoveFromSuperview();
                    emptyTextView.Dispose();
                    emptyTextView = null;
                }

                if ( emptyText != null )
                {
                    emptyTextView = new PanelTextView();
                    emptyTextView.TextAlignment = UITextAlignment.Center;
                    emptyTextView.Text = emptyText;
                    emptyTextView.SizeToFit();
                    emptyTextView.Frame = new CGRect (Frame.Width/2 - emptyTextView.Frame.Width/2, Frame.Height/2 - emptyTextView.Frame.Height/2, emptyTextView.Frame.Width, emptyTextView.Frame.Height);

                    this.AddSubview (emptyTextView);
                }
            }
        }

        /// <summary>
        /// The first pass finds the largest short dimension and the second pass resizes each item;
        /// only the size changes, never the origin.
        /// </summary>
        public override void LayoutSubviews()
        {
            float max = 0;
            bool transpose = Transpose;

            // Calculate the highest max value across all items.
            foreach (UIView v in Subviews)
            {
                if (v is IDashboardItem)
                {
                    IDashboardItem panel = (IDashboardItem)v;

                    // For items asking for 2 and 3 cells, max becomes 3.
                    max = Math.Max(panel.ShortDimensionCells, max);
                }
            }

            // Empty text?
            bool emptyLayout = max == 0;
            // With no items, or only items asking for zero cells, max stays 0 and the empty label
            // is shown.
            if ( emptyTextView != null )
            {
                if ( emptyLayout )
                {
                    emptyTextView.Hidden = false;
                }
                else
                {
                    emptyTextView.Hidden = true;
                }
            }


            // Using the longer side gives the same cell count in either orientation. For example,
            // a 320x568 frame with 100-pixel units gives Ceiling(5.68) = 6 cells.
            float frameWidthHeight = (float)Math.Max(Frame.Width, Frame.Height);
            foreach (UIView v in Subviews)
            {
                if (v is IDashboardItem)
                {
                    IDashboardItem panel = (IDashboardItem)v;

                    // Calculate the size based on the max.
                    if ((panel.ShortDimensionCells != max) && (max > 0))
                    {
                        // An item asking for 2 cells when max is 3 is raised to 3 and recomputes
                        // its long axis.
                        panel.ShortDimensionCells = max;
                        panel.LongAxisResizing();
                    }

                    // Update its requested parent dimension cells
                    panel.RequestedDimLongAxisCells = (float)Math.Ceiling(frameWidthHeight / panel.RequestedDimLongAxisUnitPixels);
                    // Recomputes the long axis again now that the requested long-axis cell count
                    // has been set from the frame.
                    panel.LongAxisResizing();

                    double newWidth, newHeight;
                    // An empty layout keeps each item's current size; otherwise the long axis goes
                    // on height when transposed and on width when not.
                    if (emptyLayout)
                    {
                        newHeight = panel.View.Frame.Height;
                        newWidth = panel.View.Frame.Width;
                    }
                    else if (transpose)
                    {
                        newHeight = panel.LongAxisPixels;
                        newWidth = panel.ShorterDiemensionPixels;
                    }
                    else
                    {
                        newWidth = panel.LongAxisPixels;
                        newHeight = panel.ShorterDiemensionPixels;
                    }

                    panel.View.Frame = new CGRect(panel.View.Frame.X, panel.View.Frame.Y, (nfloat)newWidth, (nfloat)newHeight);
                }
            }
        }

        /// <summary>
        /// Only detaches the view; the remaining items' ZOrder values are not renumbered.
        /// </summary>
        internal void RemoveView(UIView view)
        {
            view.RemoveFromSuperview();
        }

        class PanelTextView: UILabel {

            public PanelTextView() : base()
            {
                BackgroundColor = UIColor.Black;
                TextColor = UIColor.LightGray;
                TextAlignment = UITextAlignment.Center;
                Font = UIFont.BoldSystemFontOfSize(30);
            }
        }

        /// <summary>
        /// Acts only on direct children, and the view must implement IDashboardItem or the cast
        /// throws. With ZOrders 1, 2 and 3, bringing 1 forward turns 2 and 3 into 1 and 2 and gives
        /// the view 3, the count of children with ShouldLayout.
        /// </summary>
        internal void BringChildToFront(UIView view)
        {
            if (view.Superview == this)
            {
                IEnumerable<IDashboardItem> nonExemptChildren = Subviews.Where(v => v is IDashboardItem).Cast<IDashboardItem>().Where(d => d.ShouldLayout);

                foreach (IDashboardItem child in nonExemptChildren)
                {
                    if (child.ZOrder > ((IDashboardItem)view).ZOrder)
                    {
                        child.ZOrder = child.ZOrder - 1;
                    }
                }

                ((IDashboardItem)view).ZOrder = (uint)nonExemptChildren.Count();

                this.SetNeedsLayout();
            }
        }

        /// <summary>
        /// Views that are not IDashboardItem are ignored entirely. A ZOrder of 0, or one above the
        /// subview count (which includes the empty label), places the item on top as count + 1. A
        /// smaller ZOrder shifts the others up: with three subviews, adding at 2 moves 2 and 3 to 3
        /// and 4.
        /// </summary>
        internal void AddView(UIView view)
        {
            if (view is IDashboardItem dashItem)
            {
                if (dashItem.ZOrder > Subviews.Length)
                {
                    dashItem.ZOrder = (uint)Subviews.Length + 1;
                }
                else if (dashItem.ZOrder == 0)
                {
                    dashItem.ZOrder = (uint)Subviews.Length + 1;
                }

                if (dashItem.ZOrder <= Subviews.Length)
                {
                    // Push all the other ones up by one
                    IEnumerable<IDashboardItem> nonExemptChildren = Subviews.Where(v => v is IDashboardItem).Cast<IDashboardItem>().Where(d => d.ShouldLayout);

                    foreach (IDashboardItem child in nonExemptChildren)
                    {
                        if (child.ZOrder >= dashItem.ZOrder)
                        {
                            child.ZOrder = child.ZOrder + 1;
                        }
                    }
                }

                AddSubview(view);
                SetNeedsLayout();
            }
        }
    }
}
