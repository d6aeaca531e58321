/*
 * Map overlay whose points come from a queue of log snapshots supplied through SetSnaphots and
 * shared with the caller. HasData is true only when that queue is non-empty. Setting ItemToPlot
 * clears the queue under a lock on it.
 */
using CoreGraphics;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Locations;
using WelmeBex.Utilities.Logging;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public partial class PathOverlay : PathOverlayBase
    {
        private const double MinimumDeltaMeters = 10.0;

        private Location lastLocation;
        private double minX;
        private double minY;
        private double maxX;
        private double maxY;

        private LoggableItem itemToPlot;
        private LockableQueue<LogSnapshot> snapshots;

        internal LoggableItem ItemToPlot {
			set {
                itemToPlot = value;
                // Locks on the queue itself, so SetSnaphots must run before ItemToPlot is set.
                lock (snapshots) {
                    snapshots.Clear();
                }
            }
		}

        internal LockableQueue<LogSnapshot> Snapshots => snapshots;

        /// <summary>
        /// Covers both a queue that was never supplied and an empty one.
        /// </summary>
        internal override bool HasData => snapshots != null && snapshots.Count > 0;

        public PathOverlay()
        {

        }

        internal void SetSnaphots(LockableQueue<LogSnapshot> snapshots)
        {
            this.snapshots = snapshots;
        }
    }
}
