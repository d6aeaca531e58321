using System.Collections.Generic;
using System.Linq;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The choice of a gauge's parameter in the gauge editors: one radio row per numeric parameter that the connected
	/// vehicle is sent (every standard one before a connection is up).
	/// </summary>
	public partial class LoggableItemTableHelper
	{
		#region Private fields

		private readonly List<LoggableItem> choices;
		private readonly RadioGroup choiceGroup;

		#endregion

		#region Construction

		/// <summary>
		/// The choice for the connection profile's vehicle, the item's parameter chosen at first.
		/// </summary>
		internal LoggableItemTableHelper(int profileId, LoggableItem selectedItem)
		{
			bool connected = ScanTool.Instance.ConnectionDetails.ConnectionStatus == ConnectionStatus.UpAndRunning;
			this.choices = LoggableItem.AllPIDs.Where(pid => pid.IsNumeric && (pid.IsSent || !connected)).Select(pid => (LoggableItem)new PIDLoggableItem(pid)).ToList();
			PID selectedPid = selectedItem == null ? null : selectedItem.PID;
			this.choiceGroup = new RadioGroup("LoggableItem", this.choices.FindIndex(item => item.PID == selectedPid));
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
		/// The group of the choice, for the root of its rows.
		/// </summary>
		internal RadioGroup LoggableItemSectionCreator()
		{
			return this.choiceGroup;
		}

		/// <summary>
		/// The rows of the choice.
		/// </summary>
		internal IEnumerable<Section> SelectableLoggableItemsSections()
		{
			Section section = new Section("Parameters");
			foreach (LoggableItem item in this.choices)
				section.Add(new RadioElement(item.Name));
			return new[] { section };
		}

		/// <summary>
		/// The item chosen (a parameter's <see cref="PIDLoggableItem"/>); null while none is.
		/// </summary>
		internal object DataItem
		{
			get { return this.choiceGroup.Selected >= 0 && this.choiceGroup.Selected < this.choices.Count ? this.choices[this.choiceGroup.Selected] : null; }
		}

		#endregion
	}
}
