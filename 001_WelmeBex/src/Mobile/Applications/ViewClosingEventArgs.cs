using System;

namespace WelmeBex.Mobile.Applications
{
    public class ViewClosingEventArgs : EventArgs
    {
        public ViewClosingEventArgs()
        {
        }

        /// <summary>
        /// When true, the receiver of the event takes on disposing the root; when false, handlers
        /// dispose it themselves.
        /// </summary>
        public bool DisposeRootElement {
            get;
            set;
        }

        /// <summary>
        /// The answer the closing view gives (true: yes, go on).
        /// </summary>
        public bool Result {
            get;
            set;
        }
    }
}
