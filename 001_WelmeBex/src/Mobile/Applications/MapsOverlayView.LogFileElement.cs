using WelmeBex.Utilities;

using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.Components;

using WelmeBex.Utilities.Logging;

using UIKit;
using MonoTouch.Dialog;
using CoreLocation;
using MapKit;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Map screen that can show a contents button in the tablet layout.
    /// </summary>
    public partial class MapsOverlayView : UIViewController, IShowContentsButton
    {
        /// <summary>
        /// A log row that can be picked in the map's log list and can be deleted.
        /// </summary>
        private class CSVLogFileRadioElement : StyledRadioElement, IDeletable
        {
            /// <summary>
            /// Only this class can set the file, so each row stays tied to one log.
            /// </summary>
            public CSVLogFile CSVLogFile
            {
                get;
                private set;
            }

            /// <summary>
            /// Deletes the row's log file; false when it was already gone.
            /// </summary>
            public bool Delete()
            {
                if (!this.CanDelete)
                    return false;
                System.IO.File.Delete(this.CSVLogFile.Path);
                return true;
            }

            /// <summary>
            /// Whether the row's log file exists to be deleted.
            /// </summary>
            public bool CanDelete => this.CSVLogFile != null && System.IO.File.Exists(this.CSVLogFile.Path);
        }
    }
}
