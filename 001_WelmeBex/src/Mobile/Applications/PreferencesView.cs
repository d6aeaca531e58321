/*
 * Shows a preferences screen whose left bar button opens an action sheet listing four preference
 * screens: General, Units, Communications and Advanced. Choosing one creates that view and
 * presents it modally from this controller; each of those views saves its preferences as it
 * disappears. The button is built each time the screen appears and removed as it is about to
 * disappear. TroubleCodeDetailsView shows a single wrapping row of unknown-type description text.
 */
using System;
using System.Drawing;

// Foundation
using Foundation;
using CoreBluetooth;

// UIKit
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.WebServices;
using WelmeBex.Utilities;
using WelmeBex.Resources;

using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
    public class PreferencesView : BaseDialogViewController
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();



            configureRoot();
        }

        public override void ViewWillDisappear(bool animated)
        {
            // This pairs with ViewDidAppear, which builds a new button and handler on every
            // appearance.
            NavigationItem.LeftBarButtonItem = null;

            base.ViewWillDisappear(animated);
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            // A new button and handler are made on every appearance, so handlers from earlier
            // appearances stay with their discarded buttons.
            var generalButton = new UIBarButtonItem(UIBarButtonSystemItem.Action);
            generalButton.Clicked += delegate(object sender, EventArgs e)
            {
                ActionSheet actionSheet = new ActionSheet(generalButton);
                actionSheet.RowHeight = 70;

                // The names do not match the entries: csvSaveButton is the Units entry and
                // messageSaveButton the Communications entry, as the Clicked handler matches them
                // by reference.
                ActionSheetButton generalButtonSaveButton = new ActionSheetButton
                {
                    Text = string.Format(Strings.GeneralPreferencesViewControllerTitle),
                    Detail = string.Format(Strings.GeneralPreferencesViewControllerDescription),
                };
                actionSheet.Add(generalButtonSaveButton);

                ActionSheetButton csvSaveButton = new ActionSheetButton
                {
                    Text = string.Format(Strings.UnitsPreferencesViewControllerTitle),
                    Detail = string.Format(Strings.UnitsViewControllerDescription),
                };
                actionSheet.Add(csvSaveButton);

                ActionSheetButton messageSaveButton = new ActionSheetButton
                {
                    Text = string.Format(Strings.CommunicationsPreferencesViewControllerTitle),
                    Detail = string.Format(Strings.CommunicationsViewControllerDescription),
                };
                actionSheet.Add(messageSaveButton);

                //Advanced
                ActionSheetButton advancedButtonSaveButton = new ActionSheetButton
                {
                    Text = string.Format(Strings.AdvancedPreferencesViewControllerTitle),
                    Detail = string.Format(Strings.AdvancedPreferencesViewControllerDescription),
                };
                actionSheet.Add(advancedButtonSaveButton);

                // SetNewStyle on the bar button is called both here and in the sheet's Clicked
                // handler.
                actionSheet.ActionSheetCancelButton = new ActionSheetButton { Text = Strings.GeneralCancelButtonTitle, ButtonStyle = UIActionSheetStyle.Automatic };
                actionSheet.ActionSheetCancelButton.Clicked += delegate
                {
                    generalButton.SetNewStyle();

                    //	just close	
                };

                // args.Button is compared by reference with the four entries, and a button
                // matching none of them does nothing; each choice builds a fresh view titled with
                // the same string as its entry.
                actionSheet.Clicked += delegate(object sender1, ActionSheetClickedEventArgs args)
                {
                    generalButton.SetNewStyle();

                    if (args.Button == generalButtonSaveButton)
                    {	
                        var preferencesView = new GeneralPreferencesView();

                        preferencesView.PresentOrPushViewController(Strings.GeneralPreferencesViewControllerTitle, this, PresentationOption.PresentModal);
                    }
                    else if (args.Button == csvSaveButton)
                    {	
                        var preferencesView = new UnitsPreferencesView();

                        preferencesView.PresentOrPushViewController(Strings.UnitsPreferencesViewControllerTitle, this, PresentationOption.PresentModal);
                    }
                    else if (args.Button == messageSaveButton)
                    {	
                        var preferencesView = new CommunicationsPreferencesView();

                        preferencesView.PresentOrPushViewController(Strings.CommunicationsPreferencesViewControllerTitle, this, PresentationOption.PresentModal);
                    }
                    else if (args.Button == advancedButtonSaveButton)
                    {	
                        var preferencesView = new AdvancedPreferencesView();

                        preferencesView.PresentOrPushViewController(Strings.AdvancedPreferencesViewControllerTitle, this, PresentationOption.PresentModal);
                    }
                };

                // The sheet is attached to generalButton at creation but is shown in this
                // controller's view.
                actionSheet.ShowInView(View);
            };

            NavigationItem.LeftBarButtonItem = generalButton;
        }

        private void configureRoot()	
        {
            Title = Strings.PreferencesViewControllerTitle;

            // Zero separator inset and layout margins make the row separators run the full width
            // of the table.
            TableView.SeparatorInset = UIEdgeInsets.Zero;
            TableView.LayoutMargins = UIEdgeInsets.Zero;

            // The root has the title and no sections.
            Root = new BaseRootElement(Strings.PreferencesViewControllerTitle);
        }
            
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }

    public class TroubleCodeDetailsView : BaseDialogViewController
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Root must already be set when base.ViewDidLoad returns; clearing it removes any
            // sections, so the screen holds only the section built below.
            Root.Clear();

            var settingsSection = new BaseSection();

            Title = Strings.TroubleCodeDefinitionViewTitle;

            var timeStampElement = new StyledStringElement(Strings.TroubleCodeTypeDescriptionUnknown);
            timeStampElement.Font = CellStyledStringElement.ListDescriptionTextFont;
            timeStampElement.TextColor = AppColors.HighContrastTextColor;
            // Zero lines lets the text wrap over as many lines as it needs.
            timeStampElement.Lines = 0;
            settingsSection.Add(timeStampElement);

            Root.Add(settingsSection);
        }
    }
}
