/*
 * Shows a dialog whose rows can be deleted. An Edit button on the right of the navigation bar
 * switches the table's editing mode on and off, swapping itself for a Done button and back, while
 * a nested source carries out the deletes. A row is removed only when its element implements
 * IDeletable, reports CanDelete and its Delete call returns true.
 */
using System;
using System.Collections.Generic;
using MonoTouch.Dialog;
using UIKit;
using Foundation;

namespace WelmeBex.Mobile.Applications
{
    public class DeletableDialogViewController : BaseDialogViewController
    {
        #region UIViewController

        public override void ViewDidLoad()
        {
			base.ViewDidLoad();

            var editButton = new UIBarButtonItem(NSBundle.MainBundle.LocalizedString("Edit", "Edit"), UIBarButtonItemStyle.Plain, HandleEditButtonClicked);
            NavigationItem.SetRightBarButtonItem(editButton, false);
		}

		public override void ViewDidAppear(bool animated)
		{
			base.ViewDidAppear(animated);
		}

		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
		}

		/// <summary>
		/// The table is fed by the <see cref="EditingSource"/>, which deletes rows.
		/// </summary>
		public override Source CreateSizingSource(bool unevenRows)
		{
			return new EditingSource(this);
		}

        #endregion

        #region Member Methods

        /// <summary>
        /// Chooses from the table's current Editing flag, so one handler serves both Edit and Done;
        /// each switch builds a new button whose caption and style fit the new mode.
        /// </summary>
        protected void ToggleEditing()
		{
            if (this.TableView.Editing)
			{
				// Currently editing, turn back to normal
				this.TableView.SetEditing(false, true);

                var editButton = new UIBarButtonItem(NSBundle.MainBundle.LocalizedString("Edit", "Edit"), UIBarButtonItemStyle.Plain, HandleEditButtonClicked);
                NavigationItem.SetRightBarButtonItem(editButton, true);
			}
			else
			{
				// Not editing, switch into edit mode
				this.TableView.SetEditing(true, true);

                var doneButton = new UIBarButtonItem(NSBundle.MainBundle.LocalizedString("Done", "Done"), UIBarButtonItemStyle.Done, HandleEditButtonClicked);
                NavigationItem.SetRightBarButtonItem(doneButton, true);
			}
		}
		#endregion


		#region Handlers

        void HandleEditButtonClicked (object sender, EventArgs e)
		{
			ToggleEditing();
		}

		#endregion

		/// <summary>
		/// Table source that removes rows on swipe or edit-mode delete, but only for elements
		/// implementing IDeletable that can be deleted and are.
		/// </summary>
		public class EditingSource : Source 
		{
            public EditingSource (DialogViewController container) : base (container)
            {
            }

            public override void CommitEditingStyle (UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath)
			{
                var item = Root[indexPath.Section][indexPath.Row];
				if (item == null)
					return;
				
				// Only the Delete style is handled; any other committed style falls through the
				// switch and changes nothing.
				switch (editingStyle) 
				{
                case UITableViewCellEditingStyle.Delete:
					
						if (item is IDeletable)
						{
							var deletableElement = item as IDeletable;

							// CanDelete is checked first, so Delete is not called on an element
							// that refuses; if Delete returns false the row stays.
							if (deletableElement.CanDelete && deletableElement.Delete())
							{
                                // The section removal sits inside a table update block, so the
                                // table's rows and the model change together.
                                tableView.BeginUpdates();

								Root[indexPath.Section].Remove(indexPath.Row);

                                tableView.EndUpdates();
							}
						}
					
                    break;
				}
			}
		}
    }
}
