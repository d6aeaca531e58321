/*
 * Builds and tears down a page's dashboard view, a PanelLayoutView that holds the view of each
 * DashboardItem in DashboardItems. LoadInBackgroundThenInflate starts on a task but does all view
 * building on the main thread, then may queue a relayout. Items get the page's long-click and
 * edit-mode listeners through layoutDashboardItem, both when inflating and when added later.
 * BringToFront and SentToBack keep the DashboardItems list order in step with the stacking of the
 * item views. Deflate removes the view and clears mainView, so a later load can build a fresh one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using UIKit;
using Foundation;
using CoreGraphics;

using WelmeBex.Mobile.Applications.Gauges;
using WelmeBex.Resources.View;

namespace WelmeBex.Mobile.Applications
{
    internal partial class DashboardPage : DashboardPageBase
    {
        /// <summary>
        /// Handed to every item in layoutDashboardItem; its ExemptListeners flag is switched off
        /// while a deferred relayout is pending.
        /// </summary>
        private IOnLongClickListener longClickListener;
        private IEditModeListener editModeListener;
        /// <summary>
        /// Set true once the main view is built and reset to false by Deflate.
        /// </summary>
        private bool isInflated;
        private PanelLayoutView mainView;
        private object loadingLock;

        /// <summary>
        /// The colour reaches mainView only if it exists when the setter runs.
        /// </summary>
        public override UIColor BackgroundColor {
            set {
                base.BackgroundColor = value;
                if (mainView != null)
                {
                    mainView.BackgroundColor = value;
                }
            }
        }

        /// <summary>
        /// Wires newItem's listeners, adds its view to mainView (which must already exist) and
        /// appends it to DashboardItems, so it ends up last in the saved order.
        /// </summary>
        internal void ReplaceDashboardItem(Components.PlatformContext context, DashboardItem oldItem, DashboardItem newItem)
        {
            AddDashboardItem(context, newItem);
            mainView.AddView(newItem.View);
            DashboardItems.Add(newItem);
        }

        /// <summary>
        /// Only wires listeners; the caller is responsible for adding the item's view to mainView.
        /// </summary>
        internal void AddDashboardItem(Components.PlatformContext context, DashboardItem item)
        {
            layoutDashboardItem(context, item);
        }

        /// <summary>
        /// Despite the name, this sets no frame; it only gives the item the page's current shared
        /// listeners.
        /// </summary>
        private void layoutDashboardItem(Components.PlatformContext context, DashboardItem item)
        {
            // Set our LongClick listener
            item.SetOnLongClickListener(longClickListener);

            // Set our EditModeListener
            item.EditModeListener = this.editModeListener;
        }

        /// <summary>
        /// Acts only while a main view exists, so a second call is a no-op; the frame is zeroed
        /// until the next inflate.
        /// </summary>
        internal void Deflate()
        {
            if (mainView != null)
            {
                mainView.RemoveFromSuperview();
                mainView = null;
                isInflated = false;
                Frame = new CGRect(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// The lock keeps two loads from building mainView at once, and the view itself is built
        /// and added on the main thread.
        /// </summary>
        internal void LoadInBackgroundThenInflate(CGRect frame)
        {
            // The layout can take a long time when there are gauges and graphs defined in the dashboard.
            // Therefore, we want to do most of it in the background, on a separate thread.
            Task.Factory.StartNew(()=>
            {
                // The background thread holds the lock across InvokeOnMainThread, which waits for
                // the main-thread block to finish, so a second load cannot start building until
                // the first view is complete.
                lock(loadingLock)
                {
                    this.pageView.InvokeOnMainThread(() =>
                    {
                    Components.PlatformContext context = Components.PlatformContext.SharedContext;
                    mainView = new PanelLayoutView(frame);
                    // Own pages and page index 0 get no prompt; any other page shows the localized
                    // tap prompt.
                    mainView.EmptyText = IsOwn || PageDisplayed == 0 ? "" : NSBundle.MainBundle.GetLocalizedString("Tap Here to Load a Dashboard", "");

                    // Add the main view
                    this.AddSubview(mainView);

                    // Now add the items to the view.
                    foreach (DashboardItem i in DashboardItems)
                    {
                        // Listeners are wired before the view is added, so an item is never shown
                        // without them.
                        layoutDashboardItem(context, i);

                        // Add the item
                        mainView.AddView(i.View);
                    }

                    // The toggle is installed only when the listener is an NSObject, because the
                    // handler marshals through its InvokeOnMainThread.
                    if (this.editModeListener is NSObject)
                    {
                        mainView.AddGestureRecognizer(new UILongPressGestureRecognizer((longPressGesture) => {
                            // Acting only on Began gives one toggle per press rather than one per
                            // gesture state change.
                            if (longPressGesture.State == UIGestureRecognizerState.Began)
                            {
                                if (!editModeListener.EnabledInEditMode)
                                {
                                    ((NSObject)editModeListener).InvokeOnMainThread(() => editModeListener.SetEnabledInEditMode(true));
                                }
                                else
                                {
                                    ((NSObject)editModeListener).InvokeOnMainThread(() => editModeListener.SetEnabledInEditMode(false));
                                }
                            }
                        }));
                    }

                    isInflated = true;

                    UIGestureRecognizer tapRecognizer = null;

                    // The same condition as the empty text: own pages or page 0 switch to the
                    // library tab; other pages clear the prompt and set Page to 0.
                    if ( IsOwn || PageDisplayed == 0 )
                    {
                        tapRecognizer = new UITapGestureRecognizer(
                            (tapRecog) =>
                        {
                            this.Controller.TabController.SelectedIndex = this.Controller.LibraryViewControllerIndex;
                        });
                    }
                    else
                    {
                        tapRecognizer = new UITapGestureRecognizer(
                            (tapRecog) =>
                        {
                            mainView.EmptyText = "";
                            Page = 0;
                        });
                    }

                    mainView.AddGestureRecognizer(tapRecognizer);
                    });
                }

                // Now arrange the layout in case the items need a larger layout (or smaller one)
                if (!this.Opaque)
                {
                    // BeginInvokeOnMainThread returns at once, so ExemptListeners stays false
                    // until the queued LayoutSubviews has actually run.
                    this.longClickListener.ExemptListeners = false;
                    BeginInvokeOnMainThread(() => {
                        mainView.LayoutSubviews();
                        this.longClickListener.ExemptListeners = true;
                    });
                }
            });
        }

        /// <summary>
        /// The list is reordered to match: the item moves to the end, just as its view's ZOrder
        /// becomes the highest.
        /// </summary>
        internal void BringToFront(DashboardItem item)
        {
            mainView.BringChildToFront(item.View);
            DashboardItems.Remove(item);
            DashboardItems.Add(item);
        }

        internal void SentToBack(DashboardItem item)
        {
            // Moving the item to the start of Items makes the saved order match its new place
            // behind the others.
            mainView.SendSubviewToBack(item.View);
            DashboardItems.Remove(item);
            DashboardItems.Insert(0, item);
        }

        internal void InvalidateLayout()
        {
            // Null-conditional, so it does nothing after Deflate or before the first inflate.
            mainView?.LayoutSubviews();
        }

        /// <summary>
        /// Pushes the listener's current edit-mode flag to every item in DashboardItems.
        /// </summary>
        private void View_EditModeChanged(object sender, EventArgs e)
        {
            foreach (DashboardItem i in DashboardItems)
            {
                i.SetEnabledInEditMode(editModeListener.EnabledInEditMode);
            }
        }
    }
}
