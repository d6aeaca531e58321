/*
 * Fills a table with one row holding the caller's message, then a blank line, then a fixed list of
 * reasons why the data may be missing.
 */
using System;
using Foundation;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	public class DataNotAvailableTableSource : UITableViewSourceStyled
	{
		string notAvailableMessage;
		
		public DataNotAvailableTableSource(string notAvailableMessage)
		{
			// The two new lines leave a blank line between the caller's message and the fixed
			// reasons. A null message is concatenated as an empty string.
			this.notAvailableMessage = String.Concat(notAvailableMessage, Environment.NewLine, Environment.NewLine,
				"Data may not be available because the VIN or vehicle type has not been set, because the ECU does not " +
				"support this type of request, or because this data is not available in this situation.");
		}

		/// <summary>
		/// One row, with the message.
		/// </summary>
		public override nint RowsInSection(UITableView tableview, nint section)
		{
			return 1;
		}

		/// <summary>
		/// The row of the message.
		/// </summary>
		public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
		{
			UITableViewCell cell = new UITableViewCell(UITableViewCellStyle.Default, "DataNotAvailable");
			cell.TextLabel.Text = notAvailableMessage;
			// Setting Lines to zero lets the label wrap over as many lines as the combined text
			// needs, so the long list of reasons is not cut off.
			cell.TextLabel.Lines = 0;
			return cell;
		}
	}
}
