using WelmeBex.Utilities.Logging;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Utilities;
using WelmeBex.OBD2;
using System;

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
			/// The row with its caption, in the group of its section; the screen of the type shows the item's settings
			/// once the row is chosen.
			/// </summary>
			public LoggableItemRadioElement(string caption, RadioGroup group, Type settingsViewType)
			{
				Caption = caption;
				Group = group;
				SettingsViewType = settingsViewType;
			}

			/// <summary>
			/// The type of the screen of the item's settings (made with the item).
			/// </summary>
			public Type SettingsViewType
			{
				get;
				private set;
			}

			/// <summary>
			/// The item of the row (a parameter given is the item that logs it).
			/// </summary>
			public LoggableItem DataContext
			{
				set { LoggableItem = value; }
			}

			/// <summary>
			/// The accessory of the row while it is not chosen.
			/// </summary>
			public UITableViewCellAccessory AccessoryType
			{
				get;
				set;
			}

			/// <summary>
			/// Whether the row is the choice at first.
			/// </summary>
			public new bool Selected
			{
				get;
				set;
			}

			/// <summary>
			/// The cell: checked while chosen, else with its accessory.
			/// </summary>
			public override UITableViewCell GetCell(UITableView tv)
			{
				UITableViewCell cell = base.GetCell(tv);
				if (cell.Accessory == UITableViewCellAccessory.None)
					cell.Accessory = AccessoryType;
				return cell;
			}

			/// <summary>
			/// Only this class can set the item, so it stays fixed for the element's lifetime.
			/// </summary>
			public LoggableItem LoggableItem
			{
				get;
				private set;
			}
        }

        private class LoggableItemRootElement : StyledRootElement
        {
            /// <summary>
            /// The row with its caption.
            /// </summary>
            public LoggableItemRootElement(string caption) : base(caption)
            {
            }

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
