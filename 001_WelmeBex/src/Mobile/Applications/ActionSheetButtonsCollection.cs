using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The buttons of an action sheet made by <see cref="ActionSheetHelper"/>: each button added runs its action
	/// when tapped.
	/// </summary>
	public class ActionSheetButtonsCollection
	{
		private readonly UIAlertController alert;

		/// <summary>
		/// The buttons of the sheet.
		/// </summary>
		public ActionSheetButtonsCollection(UIAlertController alert)
		{
			this.alert = alert;
		}

		/// <summary>
		/// Adds a button with the title that runs the action.
		/// </summary>
		public void Add(string title, Action action)
		{
			this.alert.AddAction(UIAlertAction.Create(title, UIAlertActionStyle.Default, a => action()));
		}
	}
}
