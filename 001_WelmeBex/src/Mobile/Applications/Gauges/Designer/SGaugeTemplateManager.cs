using System;

using MonoTouch.Dialog;
using UIKit;

namespace WelmeBex.Mobile.Applications.Gauges.Designer
{
	/// <summary>
	/// Manages a list of gauge templates shown in a dialog.
	/// </summary>
	internal class SGaugeTemplateManager
	{
		private readonly DialogViewController dialog;

		internal SGaugeTemplateManager(DialogViewController dialog)
		{
			this.dialog = dialog;
		}

		/// <summary>
		/// A button that puts the list in and out of editing: Edit, then Done.
		/// </summary>
		internal UIBarButtonItem CreateEditButton()
		{
			UIBarButtonItem button = null;
			button = new UIBarButtonItem("Edit", UIBarButtonItemStyle.Plain, (sender, e) =>
			{
				this.dialog.TableView.SetEditing(!this.dialog.TableView.Editing, true);
				button.Title = this.dialog.TableView.Editing ? "Done" : "Edit";
			});
			return button;
		}
	}
}
