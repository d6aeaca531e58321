/*
 * Builds the settings screen as dialog sections whose rows push sub-screens or run actions, and
 * runs settings export and import through a nested helper. Both flows first pick a location: the
 * local files when no cloud helper is available, else an action sheet offering the files and each
 * helper. A pushed screen of switches then picks the settings categories, and for import what
 * happens to existing dashboards and user-defined PIDs. Its bar button pops back and runs the
 * export or import, and a notification reports the result. While visible, the screen reloads its
 * rows on two communication preference events and on a preferences import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Shared.InAppPurchasing;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Settings View Controller
    /// </summary>
    public class SettingsViewController : BaseDialogViewController, IShowContentsButton
    {
        #region Fields

        /// <summary>
        /// Created in ViewDidLoad and shared by the Export and Import rows and the menu sheet, so
        /// one set of import options lasts as long as the controller.
        /// </summary>
        private SettingsImportExportHelper importExportHelper;

        #endregion

        #region Methods

        #region Event Handlers

        /// <summary>
        /// The rows of the settings screens: the preferences, the store's extras, the user-defined and supported PIDs,
        /// the export and import of the settings, and the support mail; the menu button offers the export and import too.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            Title = "Settings";
            // Must run before Root is built: the rows bind importExportHelper.Export and Import as
            // method groups, and binding a method group on a null instance throws
            // NullReferenceException.
            importExportHelper = new SettingsImportExportHelper(this, OnPreferencesImported);
            NavigationItem.LeftBarButtonItem = new UIBarButtonItem(ImageLoader.LoadUiImage("Menu"), UIBarButtonItemStyle.Plain, HandleMenuButtonClicked);

            Root = new RootElement(Title)
            {
                new Section()
                {
                    // Each lambda reads NavigationController when the row is tapped, not when the
                    // rows are built.
                    new StyledStringElement("Preferences", () => NavigationController.PushViewController(new PreferencesView(), true)),
                    new StyledStringElement("Vehicles", () => NavigationController.PushViewController(new VehicleEditorHelper.VehicleEditorView(), true)),
                },
                new Section()
                {
                    new StyledStringElement("Purchase Extras", () => new QueryInventoryHelper(NavigationController).QueryInventory()),
                },
                new Section()
                {
                    new StyledStringElement("User Defined PIDs", () => NavigationController.PushViewController(new UserDefinedPidsView(), true)),
                    new StyledStringElement("Supported PIDs", () => NavigationController.PushViewController(new SupportedPIDsViewer(), true)),
                },
                new Section()
                {
                    new StyledStringElement("Logging Setup", () => NavigationController.PushViewController(new LoggingSetupView(), true)),
                    new StyledStringElement("Backup & Restore", () => NavigationController.PushViewController(new CloudSyncSettingsView(), true)),
                },
                new Section()
                {
                    new StyledStringElement("Export Settings", importExportHelper.Export),
                    new StyledStringElement("Import Settings", importExportHelper.Import),
                },
                new Section()
                {
                    new StyledStringElement("Email Support", () => SupportHelper.EmailSupport()),
                    new StyledStringElement("Information", () => NavigationController.PushViewController(new InformationView(), true)),
                },
            };
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            AnalyticsHelper.SetScreenName(AnalyticsHelper.PageNames.Settings.Name);
            // Subscribed here and removed in ViewWillDisappear, so each handler is attached once
            // per appearance; without the removal every return to the screen would add another and
            // each change would reload the rows more than once.
            Preferences.Current.Communications.InterfaceCommunicationTypeChanged += HandleInterfaceCommunicationTypeChanged;
            Preferences.Current.Communications.ConnectionModeChanged += HandleConnectionModeChanged;
        }

        public override void ViewWillDisappear(bool animated)
        {
            // Pushing a sub-screen from these rows also runs this method, so the events are
            // detached while a sub-screen is shown and reattached by ViewDidAppear on return.
            base.ViewWillDisappear(animated);

            Preferences.Current.Communications.InterfaceCommunicationTypeChanged -= HandleInterfaceCommunicationTypeChanged;
            Preferences.Current.Communications.ConnectionModeChanged -= HandleConnectionModeChanged;
            // Runs on every disappearance, including when a sub-screen is pushed over this one,
            // not only when the screen is left for good.
            SettingsManager.OnSettingsScreenClosed();
        }

        public override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation)
        {
            base.DidRotate(fromInterfaceOrientation);
        }

        #region Private Methods

        private void HandleMenuButtonClicked(object sender, EventArgs e)
        {
            // ActionSheetHelper.Create returns the sheet and, through the out parameter, the
            // collection its buttons are added to; the two added here run the same helper methods
            // as the rows of the export and import section.
            ActionSheetButtonsCollection buttons;
            UIAlertController menu = ActionSheetHelper.Create(Title, null, "Cancel", View, out buttons);
            buttons.Add("Export Settings", importExportHelper.Export);
            buttons.Add("Import Settings", importExportHelper.Import);
            PresentViewController(menu, true, null);
        }

        #region Event Handlers

        /// <summary>
        /// Both preference events and a finished preferences import do nothing but reload the
        /// dialog's rows.
        /// </summary>
        private void HandleInterfaceCommunicationTypeChanged(object sender, InterfaceCommunicationTypeEventArgs e)
        {
            ReloadData();
        }

        private void HandleConnectionModeChanged(object sender, ConnectionModeEventArgs e)
        {
            ReloadData();
        }

        private void OnPreferencesImported()
        {
            ReloadData();
        }

        #endregion

        #endregion

        #region ContentsButton
        public void AddContentsButton(UIBarButtonItem button)
        {
            #region Contact argument checking
            // A null button is rejected; RemoveContentsButton is the way to clear the right bar
            // slot.
            if (button == null)
            {
                throw new ArgumentNullException("button");
            }
            #endregion

            NavigationItem.RightBarButtonItem = button;
        }

        public void RemoveContentsButton()
        {
            NavigationItem.RightBarButtonItem = null;
        }
        #endregion
        #endregion

        #endregion

        #region Nested Class : SettingsImportExportHelper
        /// <summary>
        /// Drives export and import as chains of callbacks: location choice, then a file chooser on
        /// import, then an options screen, then the work and a notification. Each step starts the
        /// next from its own handler, so no step blocks.
        /// </summary>
        private class SettingsImportExportHelper
        {
            private readonly UIViewController viewController;
            private readonly Action onPreferencesImported;
            /// <summary>
            /// Lives as long as the helper, so switch values set for one import become the starting
            /// values of the next.
            /// </summary>
            private readonly SettingsImportOptions importOptions = new SettingsImportOptions();
            /// <summary>
            /// Set when a file is chosen and read by doSettingsImport once the Import bar button is
            /// tapped; it keeps the last choice until another file is picked.
            /// </summary>
            private FilePathAndLocation importFile;

            internal SettingsImportExportHelper(UIViewController viewController, Action onPreferencesImported)
            {
                this.viewController = viewController;
                this.onPreferencesImported = onPreferencesImported;
            }

            #region Import
            internal void Import()
            {
                displayImportOptions();
            }

            /// <summary>
            /// Lists the settings files in the settings folder; the one chosen is imported.
            /// </summary>
            private void displayImportFileSystemChooser()
            {
                string[] files = SettingsManager.SettingsFiles;
                // The names come from the same array in the same order, so a chosen index maps
                // back to its full path: for the paths "/s/a" and "/s/b", the names are "a" and
                // "b", and picking index 1 gives "/s/b".
                displayFileChooser(files.Select(Path.GetFileName).ToArray(), i => new FilePathAndLocation { Path = files[i] });
            }

            /// <summary>
            /// Lists the settings files exported to the cloud service; the one chosen is imported.
            /// </summary>
            private void displayImportFromCloudFileChooser(CloudSyncHelper cloudSyncHelper)
            {
                // Lists only the export directory, filtered by the settings zip extension; the
                // list is captured by the lambda so the chosen index maps to its remote path, and
                // CloudSync is set so the import downloads the file first.
                List<FileNamePath> files = cloudSyncHelper.ListFiles(CloudSyncHelper.RemoteDirectory.Export, null, "*" + SettingsManager.SettingsZipFileExtension);
                displayFileChooser(files.Select(f => f.Name).ToArray(), i => new FilePathAndLocation { Path = files[i].Path, CloudSync = cloudSyncHelper });
            }

            private void displayFileChooser(string[] names, Func<int, FilePathAndLocation> choose)
            {
                SimpleOptionChooser chooser = new SimpleOptionChooser(names, "Settings Files", "Import Settings");
                chooser.Show(viewController, true, (sender, e) =>
                {
                    // A negative index counts as no choice: nothing is stored and no options
                    // screen follows.
                    if (chooser.SelectedOptionIndex < 0)
                        return;
                    importFile = choose(chooser.SelectedOptionIndex);
                    displayAdditionalImportOptions();
                });
            }

            /// <summary>
            /// Asks where the settings come from when cloud services are available; else lists the settings files.
            /// </summary>
            private void displayImportOptions()
            {
                chooseLocation("Import Settings From", displayImportFileSystemChooser, displayImportFromCloudFileChooser);
            }

            /// <summary>
            /// Which settings to import, and what becomes of the existing dashboards and user-defined PIDs.
            /// </summary>
            private void displayAdditionalImportOptions()
            {
                SettingsItemTableHelper items = new SettingsItemTableHelper();
                AdditionalImportOptionsHelper additionalOptions = new AdditionalImportOptionsHelper(importOptions);
                // The import runs only when the Import bar button is tapped; going back any other
                // way leaves the options unchanged and imports nothing.
                displayOptions("Import Settings", "Import", new RootElement("Import Settings") { items.Section, additionalOptions.Section }, () =>
                {
                    // Order matters: the switches write into importOptions first, then the chosen
                    // categories are set, and only then does the import read them.
                    additionalOptions.CleanupOnClosing();
                    importOptions.SettingsToImport = items.SelectedSettings;
                    doSettingsImport();
                });
            }

            private void doSettingsImport()
            {
                try
                {
                    // A cloud file is fetched through GetFile to get a path first; a local file's
                    // path is used as it is. Any exception from the download or the import ends in
                    // the Import Failed message.
                    string path = importFile.CloudSync == null ? importFile.Path : importFile.CloudSync.GetFile(importFile.Path);
                    ImportLog log = SettingsManager.ImportSettings(path, importOptions);
                    // Matches the description text of the Preferences flag against the strings in
                    // ItemsImported, so the controller reloads only when that text is listed.
                    if (log.ItemsImported.Contains(EnumUtilities.Description(SettingsManager.Settings.Preferences)))
                        onPreferencesImported();
                    // An empty log gives the fixed message; otherwise the items are joined, so two
                    // items "A" and "B" read "A, B".
                    showMessage("Settings Imported", log.ItemsImported.Count == 0 ? "The file holds none of the settings chosen." : string.Join(", ", log.ItemsImported));
                }
                catch (Exception ex)
                {
                    showMessage("Import Failed", ex.Message);
                }
            }
            #endregion

            #region Export
            /// <summary>
            /// Asks where the settings go when cloud services are available, then which settings to export.
            /// </summary>
            internal void Export()
            {
                // The files choice passes a null helper, so doExport skips the upload; a cloud
                // choice passes its helper through the method group.
                chooseLocation("Export Settings To", () => displayExportOptions(null), displayExportOptions);
            }

            private void displayExportOptions(CloudSyncHelper cloudSyncHelper)
            {
                SettingsItemTableHelper items = new SettingsItemTableHelper();
                displayOptions("Export Settings", "Export", new RootElement("Export Settings") { items.Section }, () => doExport(cloudSyncHelper, items.SelectedSettings));
            }

            private void doExport(CloudSyncHelper cloudSyncHelper, SettingsManager.Settings itemsToExport)
            {
                try
                {
                    // The settings are always written locally first and the path is then uploaded.
                    // The message names only the file, and an exception from the upload shows
                    // Export Failed even though the local file was already written.
                    string path = SettingsManager.ExportSettings(itemsToExport);
                    if (cloudSyncHelper != null)
                        cloudSyncHelper.UploadFile(path, CloudSyncHelper.RemoteDirectory.Export);
                    showMessage("Settings Exported", "The settings were saved to " + Path.GetFileName(path) + ".");
                }
                catch (Exception ex)
                {
                    showMessage("Export Failed", ex.Message);
                }
            }
            #endregion

            /// <summary>
            /// With cloud services available, a sheet offers the files and each service; else the files are used.
            /// </summary>
            private void chooseLocation(string title, Action files, Action<CloudSyncHelper> cloud)
            {
                List<CloudSyncHelper> helpers = CloudSyncHelper.RegisteredAvailableHelpers;
                // With no available helpers, the sheet is skipped and the files action runs at
                // once, so no Cancel is offered.
                if (helpers.Count == 0)
                {
                    files();
                    return;
                }

                ActionSheetButtonsCollection buttons;
                UIAlertController sheet = ActionSheetHelper.Create(title, null, "Cancel", viewController.View, out buttons);
                buttons.Add("Files", files);
                foreach (CloudSyncHelper helper in helpers)
                {
                    // Each button's lambda captures its own helper, so a tap passes the helper
                    // whose name it shows.
                    CloudSyncHelper chosen = helper;
                    buttons.Add(helper.Name, () => cloud(chosen));
                }
                viewController.PresentViewController(sheet, true, null);
            }

            /// <summary>
            /// Pushes the rows of options with a bar button that goes back and runs the action.
            /// </summary>
            private void displayOptions(string title, string buttonTitle, RootElement root, Action done)
            {
                // A new dialog controller is built per call and holds the given rows.
                BaseDialogViewController options = new BaseDialogViewController { Root = root, Title = title };
                options.NavigationItem.RightBarButtonItem = new UIBarButtonItem(buttonTitle, UIBarButtonItemStyle.Done, (sender, e) =>
                {
                    // The options screen is on top of the stack, so popping first returns to the
                    // settings screen before done runs, and any message it shows appears there.
                    viewController.NavigationController.PopViewController(true);
                    done();
                });
                viewController.NavigationController.PushViewController(options, true);
            }

            private void showMessage(string title, string message)
            {
                // Every export and import result, success or failure, ends here with a single OK
                // button.
                DialogHelper.Instance.ShowNotification(title, message, "OK");
            }

            /// <summary>
            /// Builds its section in the constructor, so Section and SelectedSettings can be read
            /// right after construction.
            /// </summary>
            private class SettingsItemTableHelper
            {
                public SettingsItemTableHelper()
                {
                    create();
                }

                /// <summary>
                /// One switch per settings category, all on.
                /// </summary>
                internal Section Section { get; private set; }

                /// <summary>
                /// The categories whose switches are on.
                /// </summary>
                internal SettingsManager.Settings SelectedSettings
                {
                    // ORs together the flags of the switches that are on, starting from None: with
                    // categories valued 1, 2 and 4 and the first and last on, the result is 5; all
                    // off gives None.
                    get { return Section.Elements.OfType<SingleSettingBooleanElement>().Where(e => e.Value).Aggregate(SettingsManager.Settings.None, (all, e) => all | e.Setting); }
                }

                private void create()
                {
                    Section = new Section("Settings");
                    // One switch per entry of SettingsManager.Categories, in that order.
                    foreach (SettingsManager.Settings setting in SettingsManager.Categories)
                        Section.Add(new SingleSettingBooleanElement(setting));
                }

                private class SingleSettingBooleanElement : StyledBooleanElement
                {
                    public SingleSettingBooleanElement(SettingsManager.Settings setting)
                    {
                        Setting = setting;
                        Caption = EnumUtilities.Description(setting);
                        // All switches start on, so tapping Export or Import without changes
                        // includes every category.
                        Value = true;
                    }

                    // ReSharper disable once UnusedAutoPropertyAccessor.Local
                    public SettingsManager.Settings Setting { private set; get; }
                }
            }

            /// <summary>
            /// Its switches start from importOptions' current values and write back only through
            /// CleanupOnClosing, so toggling alone changes nothing until the Import bar button is
            /// tapped.
            /// </summary>
            private class AdditionalImportOptionsHelper
            {
                private readonly SettingsImportOptions importOptions;
                private AdditionalSettingBooleanElement clearExistingDashboards;
                private AdditionalSettingBooleanElement overwriteExistingDashboards;

                public AdditionalImportOptionsHelper(SettingsImportOptions importOptions)
                {
                    this.importOptions = importOptions;
                    create();
                }

                /// <summary>
                /// The switches of what becomes of the existing dashboards and user-defined PIDs.
                /// </summary>
                internal Section Section { get; private set; }

                private void create()
                {
                    clearExistingDashboards = new AdditionalSettingBooleanElement("Clear Existing Dashboards", importOptions.ClearExistingDashboards, v => importOptions.ClearExistingDashboards = v);
                    overwriteExistingDashboards = new AdditionalSettingBooleanElement("Overwrite Existing Dashboards", importOptions.OverwriteExistingDashboards, v => importOptions.OverwriteExistingDashboards = v);
                    // Hooked only on the clear switch and removed again in CleanupOnClosing.
                    clearExistingDashboards.ValueChanged += HandleClearExistingDashboardsValueChangedEventHandler;
                    Section = new Section("Existing Settings")
                    {
                        clearExistingDashboards,
                        overwriteExistingDashboards,
                        new AdditionalSettingBooleanElement("Clear Existing User-Defined PIDs", importOptions.ClearExistingUserPids, v => importOptions.ClearExistingUserPids = v),
                        new AdditionalSettingBooleanElement("Overwrite Existing User-Defined PIDs", importOptions.OverwriteExistingUserPids, v => importOptions.OverwriteExistingUserPids = v),
                    };
                }

                /// <summary>
                /// Puts the switches' values into the import options.
                /// </summary>
                public void CleanupOnClosing()
                {
                    clearExistingDashboards.ValueChanged -= HandleClearExistingDashboardsValueChangedEventHandler;
                    // Writes every switch of the section, all four, into the shared import
                    // options.
                    foreach (AdditionalSettingBooleanElement element in Section.Elements.OfType<AdditionalSettingBooleanElement>())
                        element.SetOptionValue();
                }

                /// <summary>
                /// Dashboards cleared before the import leave none to keep: the imported ones are written over.
                /// </summary>
                private void HandleClearExistingDashboardsValueChangedEventHandler(object sender, EventArgs e)
                {
                    // Turning clear on forces overwrite on; turning clear off leaves overwrite as
                    // it is.
                    if (clearExistingDashboards.Value)
                        overwriteExistingDashboards.Value = true;
                }

                private class AdditionalSettingBooleanElement : StyledBooleanElement
                {
                    /// <summary>
                    /// Writes into the shared import options and is called only from
                    /// SetOptionValue, so the element's Value reaches the options only at that
                    /// point.
                    /// </summary>
                    private readonly Action<bool> setOption;

                    public AdditionalSettingBooleanElement(string caption, bool value, Action<bool> setOption)
                    {
                        Caption = caption;
                        Value = value;
                        this.setOption = setOption;
                    }

                    public void SetOptionValue()
                    {
                        setOption(Value);
                    }
                }
            }

            /// <summary>
            /// Path is a local path when CloudSync is null, otherwise a remote path that CloudSync
            /// fetches before the import.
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
