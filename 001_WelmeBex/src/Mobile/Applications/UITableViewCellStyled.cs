using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A row of the app's tables: a name at the left and its value at the right; tables make it for
	/// <see cref="UITableViewSourceStyled"/>'s reuse name once the screen registers the class.
	/// </summary>
	public class UITableViewCellStyled : UITableViewCell
	{
		/// <summary>
		/// Creates the cell for a table's reuse.
		/// </summary>
		public UITableViewCellStyled(IntPtr handle) : base(UITableViewCellStyle.Value1, UITableViewSourceStyled.CellKeyStyled)
		{
		}
	}
}
