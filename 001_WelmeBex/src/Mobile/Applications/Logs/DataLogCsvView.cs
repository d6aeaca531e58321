using System;
using System.Collections.Generic;
using MonoTouch.Dialog;
using UIKit;
using WelmeBex.Utilities.Logging;

namespace WelmeBex.Mobile.Applications.Logs
{
	/// <summary>
	/// The items of a CSV data log to graph: below the rows its opener sets, one row per logged item
	/// (<see cref="LogDisplayItems"/>) with how many values it has; tapping a row chooses it (up to
	/// <see cref="AggregateGraphViewController.MaximumDimensionValues"/>) or lets it go.
	/// </summary>
	public class DataLogCsvView : BaseDialogViewController
	{
		private readonly string csvFilePath;
		private readonly List<CSVLogDisplayItem> selectedItems = new List<CSVLogDisplayItem>();

		/// <summary>
		/// The view of the log at csvFilePath; its opener fills <see cref="LogDisplayItems"/> and the root.
		/// </summary>
		public DataLogCsvView(string csvFilePath)
		{
			this.csvFilePath = csvFilePath;
			this.LogDisplayItems = new List<CSVLogDisplayItem>();
		}

		/// <summary>
		/// The log's items that can be graphed.
		/// </summary>
		public List<CSVLogDisplayItem> LogDisplayItems { get; private set; }

		/// <summary>
		/// Raised when an item is chosen or let go.
		/// </summary>
		public event EventHandler SelectedLogDisplayItemChanged;

		/// <summary>
		/// Adds the rows of the items to the root.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			Section itemSection = new Section("Values");
			foreach (CSVLogDisplayItem item in this.LogDisplayItems)
			{
				CSVLogDisplayItem rowItem = item;
				StyledStringElement row = new StyledStringElement(item.Name, item.CSVLogDisplayValues.Count + " values", UITableViewCellStyle.Value1);
				row.Tapped += () => this.toggle(rowItem, row);
				itemSection.Add(row);
			}
			this.Root.Add(itemSection);
			this.ReloadData();
		}

		/// <summary>
		/// Shows the graph of the chosen items.
		/// </summary>
		public void PlotGraphs()
		{
			this.NavigationController.PushViewController(new AggregateGraphViewController(CSVLogFile.FromPath(this.csvFilePath).DataLogName, this.selectedItems), true);
		}

		private void toggle(CSVLogDisplayItem item, StyledStringElement row)
		{
			if (this.selectedItems.Remove(item))
				row.Accessory = UITableViewCellAccessory.None;
			else if (this.selectedItems.Count < AggregateGraphViewController.MaximumDimensionValues)
			{
				this.selectedItems.Add(item);
				row.Accessory = UITableViewCellAccessory.Checkmark;
			}
			else
				return;

			EventHandler handler = this.SelectedLogDisplayItemChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
			this.ReloadData();
		}
	}
}
