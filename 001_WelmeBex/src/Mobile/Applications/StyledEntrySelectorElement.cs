/*
 * An EntryElement that carries selector-related settings. AllowCustomEntry and
 * UserCancelledSelector can only be written, and IsDisplayingSelector is set from outside but read
 * only inside the class. EntryValueChangedOnEntryEnded is read from outside and set only inside.
 * The entry start and end overrides pass straight through to the base element.
 */
using System;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications
{
    public class StyledEntrySelectorElement : EntryElement
    {
        public bool AllowCustomEntry
        {
            set
            {
            }
        }

        public bool EntryValueChangedOnEntryEnded
        {
            get;
            private set;
        }

        public bool UserCancelledSelector
        {
            set
            {
            }
        }

        public bool IsDisplayingSelector
        {
            set;
            private get;
        }

        public void SetSelectButtonState(bool enabled)
        {
        }

        protected override void OnEntryStarted()
        {
            base.OnEntryStarted();
        }

        protected override void OnEntryEnded()
        {
            base.OnEntryEnded();
        }

        private void SelectButton_TouchUpInside(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
