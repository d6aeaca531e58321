using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Utilities;
using WelmeBex.OBD2;
using WelmeBex.OBD2.StandardProtocol;

using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Helper for choosing a single loggable item from a table.
    /// </summary>
    public partial class LoggableItemTableHelper
	{
        private class LoggableItemRadioElement : StyledRadioElement
        {
			/// <summary>
			/// Only this class can set the item, so it stays fixed for the element's lifetime.
			/// </summary>
			public LoggableItem LoggableItem
			{
				get;
				private set;
			}
        }

        private class LoggableItemRootElement : StyledRootElementSubtitle
        {
            /// <summary>
            /// Write-only properties: values can be assigned but not read back.
            /// </summary>
            public LoggableItem SelectedLoggableItem
            {
                set
                {
                }
            }

            public bool IsSelectedLoggableItemAvailable
            {
                set
                {
                }
            }
        }
    }
}
