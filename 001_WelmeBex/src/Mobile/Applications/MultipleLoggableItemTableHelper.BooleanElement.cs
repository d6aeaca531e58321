/*
 * A switch row nested in MultipleLoggableItemTableHelper. It carries a LoggableItem that others
 * can read but only the element can set.
 */
using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Utilities;
using WelmeBex.OBD2;

using MonoTouch.Dialog;
using UIKit;


namespace WelmeBex.Mobile.Applications
{
    public partial class MultipleLoggableItemTableHelper
	{
        private class LoggableItemBooleanElement : StyledBooleanElement
        {
			public LoggableItem LoggableItem
			{
				get;
				private set;
			}
        }
    }
}
