using System;
using System.IO;
using Foundation;
using WelmeBex.Mobile.Applications.Components;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Settings View Controller
    /// </summary>
    public class SettingsViewController : BaseDialogViewController, IShowContentsButton
    {
        #region Methods

        #region Event Handlers

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
        }

        public override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation)
        {
            base.DidRotate(fromInterfaceOrientation);
        }

        #region Private Methods

        private void HandleMenuButtonClicked(object sender, EventArgs e)
        {
        }

        #region Event Handlers

        private void HandleInterfaceCommunicationTypeChanged(object sender, InterfaceCommunicationTypeEventArgs e)
        {
        }

        private void HandleConnectionModeChanged(object sender, ConnectionModeEventArgs e)
        {
        }

        private void OnPreferencesImported()
        {
        }

        #endregion

        #endregion

        #region ContentsButton
        /// <summary>
        /// Sets the navigation bar's right button to the given button, replacing whatever was there
        /// before. A null button is rejected, so removing the button has to go through
        /// RemoveContentsButton.
        /// </summary>
        public void AddContentsButton(UIBarButtonItem button)
        {
            #region Contact argument checking
            // Throwing here keeps a null from silently clearing the right bar button, which would
            // look the same as RemoveContentsButton.
            if (button == null)
            {
                throw new ArgumentNullException("button");
            }
            #endregion

            NavigationItem.RightBarButtonItem = button;
        }

        public void RemoveContentsButton()
        {
            // Clears the right bar button whether or not one was added, so calling this twice or
            // before AddContentsButton does nothing harmful.
            NavigationItem.RightBarButtonItem = null;
        }
        #endregion
        #endregion

        #endregion

        #region Nested Class : SettingsImportExportHelper
        /// <summary>
        /// Drives the settings import and export for the given view controller. The
        /// onPreferencesImported callback is taken at construction so the screen can react once an
        /// import has finished.
        /// </summary>
        private class SettingsImportExportHelper
        {
            internal SettingsImportExportHelper(UIViewController viewController, Action onPreferencesImported)
            {
            }

            #region Import
            /// <summary>
            /// Import only opens the import options; the actual settings import is left to the
            /// later steps of the flow.
            /// </summary>
            internal void Import()
            {
                displayImportOptions();
            }

            private void displayImportFileSystemChooser()
            {
            }

            private void displayImportFromCloudFileChooser(CloudSyncHelper cloudSyncHelper)
            {
            }

            private void displayImportOptions()
            {
            }

            private void displayAdditionalImportOptions()
            {
            }

            private void doSettingsImport()
            {
            }
            #endregion

            #region Export
            internal void Export()
            {
            }

            private void displayExportOptions(CloudSyncHelper cloudSyncHelper)
            {
            }

            /// <summary>
            /// itemsToExport is a SettingsManager.Settings value naming which settings go into the
            /// export.
            /// </summary>
            private void doExport(CloudSyncHelper cloudSyncHelper, SettingsManager.Settings itemsToExport)
            {
            }
            #endregion

            private class SettingsItemTableHelper
            {
                public SettingsItemTableHelper()
                {
                }

                private void create()
                {
                }

                /// <summary>
                /// Holds the SettingsManager.Settings value that this switch row stands for.
                /// </summary>
                private class SingleSettingBooleanElement : StyledBooleanElement
                {
                    // ReSharper disable once UnusedAutoPropertyAccessor.Local
                    public SettingsManager.Settings Setting { private set; get; }
                }
            }

            private class AdditionalImportOptionsHelper
            {
                public AdditionalImportOptionsHelper(SettingsImportOptions importOptions)
                {
                }

                private void create()
                {
                }

                public void CleanupOnClosing()
                {
                }

                private void HandleClearExistingDashboardsValueChangedEventHandler(object sender, EventArgs e)
                {
                }

                private class AdditionalSettingBooleanElement : StyledBooleanElement
                {
                    public void SetOptionValue()
                    {
                    }
                }
            }

            /// <summary>
            /// Pairs a file path with the CloudSyncHelper it came from. A null CloudSync means
            /// nothing more than that no helper was set.
            /// </summary>
            private class FilePathAndLocation
            {
                internal string Path { set; get; }
                internal CloudSyncHelper CloudSync { set; get; }
            }
        }
        #endregion
    }
}
