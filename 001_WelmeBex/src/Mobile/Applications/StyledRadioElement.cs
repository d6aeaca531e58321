using System;
using Foundation;
using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// A radio row in the app's style.
	/// </summary>
	public class StyledRadioElement : RadioElement
	{
		/// <summary>
		/// A row without caption.
		/// </summary>
		public StyledRadioElement() : base(string.Empty)
		{
		}

		/// <summary>
		/// Raised once a tap has chosen the row, with the dialog it is in.
		/// </summary>
		public event Action<DialogViewController> Chosen;

		/// <summary>
		/// Chooses the row, then tells who listens.
		/// </summary>
		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			base.Selected(dvc, tableView, path);
			Chosen?.Invoke(dvc);
		}
	}
}
