using System.Collections.Generic;
using System.Linq;
using MonoTouch.Dialog;
using UIKit;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The choice of a gauge's parameter in the gauge editors, as they call the helper.
	/// </summary>
	public partial class LoggableItemTableHelper
	{
		#region Construction

		/// <summary>
		/// The choice for the connection profile's vehicle, the item chosen at first; the app's top-level screen closes
		/// what the choice opened.
		/// </summary>
		internal LoggableItemTableHelper(int profileId, LoggableItem selectedItem)
			: this(selectedItem, UIApplication.SharedApplication.KeyWindow.RootViewController)
		{
		}

		/// <summary>
		/// The choice for the connection profile's vehicle, nothing chosen at first.
		/// </summary>
		internal LoggableItemTableHelper(int profileId, bool noneChosen) : this(profileId, (LoggableItem)null)
		{
		}

		#endregion

		#region Internal members

		/// <summary>
		/// The group of the standard parameters' rows, for the root of the rows.
		/// </summary>
		internal RadioGroup LoggableItemSectionCreator()
		{
			return this.subviewHelper.Sections.OfType<VersionAwareSectionWithGroup>().First().Group;
		}

		/// <summary>
		/// The sections of the choice.
		/// </summary>
		internal IEnumerable<Section> SelectableLoggableItemsSections()
		{
			return this.subviewHelper.Sections;
		}

		/// <summary>
		/// The item chosen (<see cref="SelectedLoggableItem"/>); null while none is.
		/// </summary>
		internal object DataItem
		{
			get { return this.SelectedLoggableItem; }
		}

		#endregion
	}
}
