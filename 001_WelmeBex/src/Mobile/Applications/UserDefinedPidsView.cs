/*
 * Manages the user-defined PIDs. Section 0 lists stored PIDs with on/off switches and section 1
 * lists predefined name/manufacturer categories; both come from AdvancedUserPidRepository, and
 * every toggle is written back at once. Tapping a PID, or choosing "Add A New PID", fills
 * currentRoot with a thirteen-section form and presents UserDefinedPidEditorView; closing it
 * disposes and clears currentRoot and rebuilds the list. The menu also adds predefined PIDs,
 * imports and exports CSV files and removes all PIDs. Most changes end by calling
 * setupUserInterface, which builds Root from scratch; a single swipe delete removes its row in
 * place.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
    public partial class UserDefinedPidsView : BaseDialogViewController
    {
        public override void ViewDidLoad ()
        {
            base.ViewDidLoad ();

            Title = "User Defined PIDs";

            setupUserInterface ();
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
        }

        public override void ViewDidAppear(bool animated) {
            base.ViewDidAppear(animated);
        }

        public override void ViewWillDisappear(bool animated) {
            base.ViewWillDisappear(animated);
        }

        public override void ViewDidDisappear(bool animated) {
            base.ViewDidDisappear(animated);
        }

        /// <summary>
        /// Runs on load and after each edit, add or bulk removal. Every call sets the bar items
        /// again, builds a new Root and re-reads the repository, so the list always matches what is
        /// stored.
        /// </summary>
        void setupUserInterface ()
        {
            // Dismiss pops this view, raises ViewClosing, then drops the root, in that order.
            NavigationItem.SetLeftBarButtonItem (new UIBarButtonItem (StyledStringElement.DISMISS_TEXT, UIBarButtonItemStyle.Plain, delegate {
                NavigationController.PopViewController (true);
                NotifyViewClosing ();
                SetRootToNull ();
            }), true);

            // The Menu button starts a new PID, adds a predefined one, imports, exports or removes
            // them all.
            NavigationItem.SetRightBarButtonItem (new UIBarButtonItem ("Menu...", UIBarButtonItemStyle.Plain, HandleMenuButtonClicked), true);

            // Section order matters: stored PIDs go into Root[0], where the delete handler looks
            // up rows, and categories go into Root[1].
            Style = UITableViewStyle.Grouped;

            Root = new RootElement ("User Defined PIDs") {
                new Section ("User Defined PIDs"),
                new Section ("Predefined Defaults"),
            };

            // foreach gives each pass its own advancedUserPid, so the Tapped, ValueChanged and
            // DeleteClicked closures act on the PID of their own row.
            foreach (AdvancedUserPID advancedUserPid in OBDSession.UnitOfWork.AdvancedUserPidRepository.GetAllAdvancedUserPids()) {
                // The switch starts in the PID's stored Enabled state, with a green circle for on
                // and a "not available" image for off, both loaded from bundle paths.
                AdvancedPidBooleanElement advancedPidElement = new AdvancedPidBooleanElement (advancedUserPid.Name, advancedUserPid, advancedUserPid.Enabled);
                advancedPidElement.BoolValue = advancedUserPid.Enabled;
                advancedPidElement.OnImage = new UIImage (NSData.FromFile ("Images/Tuning/GreenCircle.png"));
                advancedPidElement.OffImage = new UIImage (NSData.FromFile ("Images/Tuning/NotAvailable.png"));

                // The form is built anew on each tap, so it always starts from the PID's stored
                // values and never from an earlier unsaved edit.
                advancedPidElement.Tapped += delegate {
                    // Thirteen sections. Sections 0–11 each get one entry below, and section 12
                    // holds a nested root for module setup; setPidMode gives the header of section
                    // 2.
                    currentRoot = new UserPidRootElement ("Edit User Defined PID", advancedUserPid) {
                        new Section ("Name", "Name of the PID displayed to the user."),
                        new Section ("PID", "The PID used to identify the PID to request."),
                        new Section (setPidMode(advancedUserPid), "Determines whether to request using OBDII mode 01 or 02"),
                        new Section ("Module Header", "The module address for sending the PID request.  This is required for ECU specific PIDs."),
                        new Section ("Response Bytes", "The expected number of response bytes from the PID."),
                        new Section ("Formula", "The formula for reading the response."),
                        new Section ("Description", "Displayed when the user requests a description of the PID."),
                        new Section ("Units", "Displayed with the PID value."),
                        new Section ("Min Value", "Minimum value of the PID."),
                        new Section ("Max Value", "Maximum value of the PID."),
                        new Section ("Enhanced Vehicle Manufacturer", "The mode 22 PID manufacturer"),
                        new Section ("Enhanced Supported PIDs", "Check if mode 22 PIDs are supported"),
                        new Section ("No Module Specific Setup") {
                            new RootElement ("Module Specific Setup") {
                                // The module chooser sits two levels down. Each cell calls
                                // updateModuleValues with an upper-case key, then
                                // updateTransmitHeaderAndReceiveAttributes for this PID with the
                                // module name as written in that call.
                                new Section ("Module Specific Setup") {
                                    new RootElement ("Select A Module") {
                                        new Section {
                                            // Equals is exact and case-sensitive, so only a
                                            // ModuleName written exactly like the upper-case key
                                            // shows the checkmark.
                                            new CellStyledStringElement ("OBD Requests", () => {
                                                updateModuleValues ("OBD");
                                                updateTransmitHeaderAndReceiveAttributes (advancedUserPid, "OBD");
                                            }) { Accessory = advancedUserPid.ModuleName.Equals ("OBD") ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None },
                                            new CellStyledStringElement ("Engine", () => {
                                                updateModuleValues ("ENG");
                                                updateTransmitHeaderAndReceiveAttributes (advancedUserPid, "ENG");
                                            }) { Accessory = advancedUserPid.ModuleName.Equals ("ENG") ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None },
                                            new CellStyledStringElement ("Transmission", () => {
                                                updateModuleValues ("TRANS");
                                                updateTransmitHeaderAndReceiveAttributes (advancedUserPid, "Trans");
                                            }) { Accessory = advancedUserPid.ModuleName.Equals ("TRANS") ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None },
                                            new CellStyledStringElement ("ABS", () => {
                                                updateModuleValues ("ABS");
                                                updateTransmitHeaderAndReceiveAttributes (advancedUserPid, "ABS");
                                            }) { Accessory = advancedUserPid.ModuleName.Equals ("ABS") ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None }
                                        },
                                        new Section {
                                            new CellStyledStringElement ("Supercharger", () => {
                                                updateModuleValues ("SUPERCHARG");
                                                updateTransmitHeaderAndReceiveAttributes (advancedUserPid, "Supercharg");
                                            }) { Accessory = advancedUserPid.ModuleName.Equals ("SUPERCHARG") ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None },
                                            new CellStyledStringElement ("Super Verbose", () => {
                                                updateModuleValues ("SUPERVERBOSE");
                                                updateTransmitHeaderAndReceiveAttributes (advancedUserPid, "SuperVerbose");
                                            }) { Accessory = advancedUserPid.ModuleName.Equals ("SUPERVERBOSE") ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None },
                                            new CellStyledStringElement ("Roof Control Module", () => {
                                                updateModuleValues ("ROOFCONTROL");
                                                updateTransmitHeaderAndReceiveAttributes (advancedUserPid, "RoofControl");
                                            }) { Accessory = advancedUserPid.ModuleName.Equals ("ROOFCONTROL") ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None },
                                        }
                                    }
                                }
                            }
                        }
                    };

                    // Create default section
                    var nameEntryElement = new StyledEntryElement ("", "(e.g. Boost)", advancedUserPid.Name);
                    // Each entry's Changed enables the right bar item of this list's own
                    // NavigationItem when one exists; every entry below follows the same pattern.
                    nameEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
                    nameEntryElement.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    var pidEntryElement = new StyledEntryElement ("", "(e.g. 120C)", advancedUserPid.Pid);
                    pidEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
                    pidEntryElement.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    // ResponseBytes is shown with ToString, and the number pad allows only digits.
                    var responseBytesEntry = new StyledEntryElement("", "(e.g. 3)", advancedUserPid.ResponseBytes.ToString());
                    responseBytesEntry.KeyboardType = UIKeyboardType.NumberPad;
                    responseBytesEntry.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    // Create conversion formula section
                    var formulaEntryElement = new StyledEntryElement ("", "(e.g. ((B1 * 256) + B2) / 4)", advancedUserPid.Formula);
                    formulaEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
                    formulaEntryElement.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    // Create description section
                    var descriptionMultilineEntryElement = new StyledMultilineEntryElement ("", "You can enter a description for the PID here.", advancedUserPid.Description);
                    descriptionMultilineEntryElement.AutocapitalizationType = UITextAutocapitalizationType.None;
                    descriptionMultilineEntryElement.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    var unitsEntryElement = new StyledEntryElement ("", "(e.g. RPM, PSI)", advancedUserPid.Units);
                    unitsEntryElement.AutocapitalizationType = UITextAutocapitalizationType.None;
                    unitsEntryElement.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    // Min and max use an ASCII keyboard rather than the number pad, so characters
                    // such as a minus sign can be typed.
                    var minValueEntryElement = new StyledEntryElement ("", "", advancedUserPid.MinValue.ToString());
                    minValueEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
                    minValueEntryElement.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    var maxValueEntryElement = new StyledEntryElement ("", "", advancedUserPid.MaxValue.ToString());
                    maxValueEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
                    maxValueEntryElement.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    var enhancedManufacturerEntry = new StyledEntryElement("", "", advancedUserPid.EnhancedManufacturer);
                    enhancedManufacturerEntry.KeyboardType = UIKeyboardType.ASCIICapable;
                    enhancedManufacturerEntry.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    var enhancedSupportedPidCheckBox = new StyledCheckBoxElement("");
                    enhancedSupportedPidCheckBox.OverrideCheckmarkImage = new UIImage(NSData.FromFile("Images/User Interface/checkmark.png"));
                    bool isPid22Supported = false;
                    // TryParse accepts "true" or "false" in any letter case. Null or any other
                    // text leaves the box unchecked.
                    Boolean.TryParse(advancedUserPid.Pid22Supported, out isPid22Supported);
                    enhancedSupportedPidCheckBox.Value = isPid22Supported;
                    enhancedSupportedPidCheckBox.ValueChanged += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    var transmitHeaderEntry = new StyledEntryElement("", "", advancedUserPid.TransmitHeader);
                    transmitHeaderEntry.KeyboardType = UIKeyboardType.ASCIICapable;
                    transmitHeaderEntry.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    var receiveAttributesEntry = new StyledEntryElement("", "", advancedUserPid.ReceiveAttributes);
                    receiveAttributesEntry.KeyboardType = UIKeyboardType.ASCIICapable;
                    receiveAttributesEntry.Changed += delegate {
                        UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                        if (saveButtonItem != null)
                            saveButtonItem.Enabled = true;
                    };

                    // Entries are added by section index and must follow the section order above;
                    // section 2 takes the mode element from setPidMode2 and section 3 the header
                    // element from setModuleHeader.
                    this.currentRoot[0].Add (nameEntryElement);
                    this.currentRoot[1].Add (pidEntryElement);
                    this.currentRoot[2].Add (setPidMode2(advancedUserPid));
                    this.currentRoot[3].Add (setModuleHeader(advancedUserPid));
                    this.currentRoot[4].Add (responseBytesEntry);
                    this.currentRoot[5].Add (formulaEntryElement);
                    this.currentRoot[6].Add (descriptionMultilineEntryElement);
                    this.currentRoot[7].Add (unitsEntryElement);
                    this.currentRoot[8].Add (minValueEntryElement);
                    this.currentRoot[9].Add (maxValueEntryElement);
                    this.currentRoot[10].Add (enhancedManufacturerEntry);
                    // After the checkbox, the transmit header and receive attributes entries go
                    // into the first section of the nested module root, reached by casting element
                    // 0 of section 12.
                    this.currentRoot[11].Add (enhancedSupportedPidCheckBox);
                    ((RootElement)this.currentRoot[12][0])[0].Add (transmitHeaderEntry);
                    ((RootElement)this.currentRoot[12][0])[0].Add (receiveAttributesEntry);

                    // The editor gets currentRoot. Its UserPid is the stored PID, so the form's
                    // Delete can remove that PID from the repository.
                    var uiButtonDialogViewController = new UserDefinedPidEditorView (currentRoot);
                    uiButtonDialogViewController.ModalTransitionStyle = UIModalTransitionStyle.CoverVertical;

                    // When the editor starts closing, HandleSavePidClicked is detached from this
                    // view's right bar item.
                    uiButtonDialogViewController.ViewClosing += delegate {
                        NavigationItem.RightBarButtonItem.Clicked -= HandleSavePidClicked;
                    };

                    // The root is disposed here only when DisposeRootElement is false; either way
                    // currentRoot is cleared so the next tap builds a new form.
                    uiButtonDialogViewController.ViewClosed += delegate(object s2, ViewClosingEventArgs e2) {
                        if (!e2.DisposeRootElement)
                        {
                            currentRoot.Dispose();
                        }

                        currentRoot = null;

                        // The list is built again only after the modal dismissal completes, so it
                        // shows the saved changes.
                        PresentedViewController.DismissViewController(true, setupUserInterface);
                    };

                    // The navigation controller is the one presented, so its FlipHorizontal
                    // transition is the one used.
                    UINavigationController navController = new UINavigationController(uiButtonDialogViewController);
                    navController.ModalTransitionStyle = UIModalTransitionStyle.FlipHorizontal;

                    // EditPidClicked runs as the completion once the presentation has finished.
                    PresentViewController (navController, true, EditPidClicked);
                };

                // A toggle writes the new Enabled value to the repository at once; no Save is
                // needed.
                advancedPidElement.ValueChanged += delegate
                {
                    advancedUserPid.Enabled = advancedPidElement.BoolValue;
                    OBDSession.UnitOfWork.AdvancedUserPidRepository.UpdateAdvancedUserPid(advancedUserPid, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);
                };

                // The PID is removed from the repository first. Then, inside
                // BeginUpdates/EndUpdates, it is removed from Root[0] and from the table together,
                // so the row counts agree.
                advancedPidElement.DeleteClicked += delegate
                {
                    OBDSession.UnitOfWork.AdvancedUserPidRepository.RemoveAdvancedUserPid(advancedUserPid, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);

                    advancedPidElement.GetContainerTableView().BeginUpdates();

                    // The index path must be read before RemoveAt; once the element is gone it can
                    // no longer be found in the section.
                    NSIndexPath indexPath = advancedPidElement.GetImmediateIndexPathInSection(Root[0]);
                    Root[0].Elements.RemoveAt((int)indexPath.Row);
                    advancedPidElement.GetContainerTableView().DeleteRows(new NSIndexPath[] { indexPath }, UITableViewRowAnimation.Automatic);

                    advancedPidElement.GetContainerTableView().EndUpdates();
                };

                Root[0].Add (advancedPidElement);
            }

            // Categories can only be switched on or off; they have no edit form and no delete.
            foreach (NameManufacturerCategory nameManufacturerCategory in OBDSession.UnitOfWork.AdvancedUserPidRepository.GetAllNameManufacturerCategories()) {
                NameManufacturerBooleanElement nameManufacturerElement = new NameManufacturerBooleanElement (nameManufacturerCategory.ManagedTextPathComponents.DisplayName, nameManufacturerCategory, nameManufacturerCategory.Enabled);
                nameManufacturerElement.BoolValue = nameManufacturerCategory.Enabled;
                nameManufacturerElement.OnImage = new UIImage (NSData.FromFile ("Images/Tuning/GreenCircle.png"));
                nameManufacturerElement.OffImage = new UIImage (NSData.FromFile ("Images/Tuning/NotAvailable.png"));
                nameManufacturerElement.ValueChanged += delegate
                {
                    nameManufacturerCategory.Enabled = nameManufacturerElement.BoolValue;
                    OBDSession.UnitOfWork.AdvancedUserPidRepository.UpdateNameManufacturerCategory(nameManufacturerCategory);
                };

                Root[1].Add (nameManufacturerElement);
            }
        }

        /// <summary>
        /// The six names are in the same order as the switch cases 0–5 below, so adding or moving a
        /// name needs the matching case to move as well.
        /// </summary>
        void importPredefinedPid() {
            ItemSelectionDialogViewController predefinedListView = new ItemSelectionDialogViewController("Add PID", new string[] { "ABS Brake Pressure",
                                                                                                                                  "ABS Delta P",
                                                                                                                                  "ABS Brake Dutycycle",
                                                                                                                                  "ABS Wheel RPM",
                                                                                                                                  "ABS Acceleration",
                                                                                                                                  "Roof Control Module Harmony"});

            // The choice is read from the nested selection controller when the list closes. An
            // index outside 0–5 adds nothing, but the list is still rebuilt.
            predefinedListView.ViewClosing += delegate(object sender, ViewClosingEventArgs e) {
                switch(predefinedListView.selectedDialogViewController.selectedIndex) {
                    case 0:
                        // Two bytes scaled by 0.39216: B1 = 1 and B2 = 0 give 0.39216 * 256 ≈
                        // 100.39 PSI.
                        AdvancedUserPID absBrakePressure = new AdvancedUserPID("Brake Pressure",
                                                                               "section57",
                                                                               2,
                                                                               "2",
                                                                               "255",
                                                                               "0.39216 * ((B1 * 256) + B2)",
                                                                               "808228",
                                                                               "022D27",
                                                                               "PSI",
                                                                               "ABS",
                                                                               "A brake circuit pressure.",
                                                                               false
                                                                               );
                        OBDSession.UnitOfWork.AdvancedUserPidRepository.AddAdvancedUserPid(absBrakePressure, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);
                        break;
                    case 1:
                        // Same two-byte pattern with factor 0.058825: B1 = 0 and B2 = 100 give
                        // about 5.88 PSI.
                        AdvancedUserPID absDeltaBrakePressure = new AdvancedUserPID("Abs Delta P",
                                                                                    "section57",
                                                                                    2,
                                                                                    "0",
                                                                                    "327",
                                                                                    "0.058825 * ((B1 * 256) + B2)",
                                                                                    "808229",
                                                                                    "022D28",
                                                                                    "PSI",
                                                                                    "ABS",
                                                                                    "Brake pressure delta between master cylinder and wheel circuit pressures.",
                                                                                    false);
                        OBDSession.UnitOfWork.AdvancedUserPidRepository.AddAdvancedUserPid(absDeltaBrakePressure, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);
                        break;
                    case 2:
                        // One byte: 0.39216 * 255 = 100 percent.
                        AdvancedUserPID absBrakeDutycycle = new AdvancedUserPID("Brake Dutycycle",
                                                                                "section57",
                                                                                1,
                                                                                "0",
                                                                                "100",
                                                                                "0.39216 * B1",
                                                                                "808229",
                                                                                "022D29",
                                                                                "%",
                                                                                "ABS",
                                                                                "Brake pressure valve duty cycle.",
                                                                                false
                                                                                );
                        OBDSession.UnitOfWork.AdvancedUserPidRepository.AddAdvancedUserPid(absBrakeDutycycle, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);
                        break;
                    case 3:
                        // Each count of the two-byte value is worth 102 * 4 = 408, so B1 = 0 and
                        // B2 = 1 read 408 RPM.
                        AdvancedUserPID absWheelRpm = new AdvancedUserPID("ABS Wheel RPM",
                                                                          "section57",
                                                                          2,
                                                                          "0",
                                                                          "4000",
                                                                          "(102 * 4) * ((B1 * 256) + B2)",
                                                                          "808229",
                                                                          "022D2B",
                                                                          "RPM",
                                                                          "ABS",
                                                                          "Value of the ABS diameter compensation factor.",
                                                                          false
                                                                          );
                        OBDSession.UnitOfWork.AdvancedUserPidRepository.AddAdvancedUserPid(absWheelRpm, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);
                        break;
                    case 4:
                        // One byte offset by 127: B1 = 127 reads 0, B1 = 137 reads 1.0, and B1 = 0
                        // reads -12.7.
                        AdvancedUserPID absAcceleration = new AdvancedUserPID("Acceleration",
                                                                              "section57",
                                                                              1,
                                                                              "-11",
                                                                              "<25.5)",
                                                                              "0.1 * (B1 - 127)",
                                                                              "808229",
                                                                              "022D2D",
                                                                              "m/(s*s)",
                                                                              "ABS",
                                                                              "Deceleration and/or acceleration in longitudinal (forward/backward) axis (approximation inly, from +25.4 to -24.3).",
                                                                              false
                                                                              );
                        OBDSession.UnitOfWork.AdvancedUserPidRepository.AddAdvancedUserPid(absAcceleration, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);
                        break;
                    case 5:
                        // Uses the longer constructor overload, with four extra arguments after
                        // the boolean.
                        AdvancedUserPID harmony = new AdvancedUserPID("Harmony",
                                                                      "section57",
                                                                      2,
                                                                      "16384",
                                                                      "18341",
                                                                      "(B1 * 256) + B2",
                                                                      "7C0",
                                                                      "220500",
                                                                      "Var",
                                                                      "RoofControl",
                                                                      "Roof harmony value.",
                                                                      true,
                                                                      "RoofControl",
                                                                      "220D36",
                                                                      "Honda",
                                                                      false
                                                                      );
                        OBDSession.UnitOfWork.AdvancedUserPidRepository.AddAdvancedUserPid(harmony, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);
                        break;
                }

                // The list is built again, so it shows the added PID.
                setupUserInterface();
            };

            PresentViewController(predefinedListView, true, null);
        }

        void importPidsFromFile() {
            // Files are looked up in the app's Documents folder; only .txt and .csv are offered.
            var directory = WelmeBex.Utilities.ApplicationPaths.ApplicationDataPath;
            string[] fileArray = IOUtilities.GetFilteredFileList(directory, new string[] { ".txt", ".csv" }, true);

            // With no .txt or .csv file, the import ends here with a message, before any selector
            // is shown.
            if(fileArray.Length <= 0) {
                IOSUtilities.DisplayMessageBox("Import User PIDs", "There are no valid files available to import. File name extensions must be either 'txt' or 'csv'", true);
                return;
            }

            // The selector lists the same folder, starting on ".csv".
            ManagedFileSelectorDialogViewController<BasicFileTypeImageFactory> importUserPidViewController = new ManagedFileSelectorDialogViewController<BasicFileTypeImageFactory>("Import User PIDs",
                                                                                                                                                                                        ".csv",
                                                                                                                                                                                        directory,
                                                                                                                                                                                        false,
                                                                                                                                                                                        new BasicFileTypeImageFactory());

            // Changes to the confidentiality options are applied and saved to the defaults store
            // at once.
            importUserPidViewController.ConfidentialityOptionsChanged += (object sender, ConfidentialityOptionsChangedEventArgs e) =>
            {
                Utility.setDefaultConfidentialityOptions(e);
                GlobalSettings.WriteSettingsToDefaultsStore();
            };

            // The selector asks before cancelling. Closing goes to HandleImportViewClosing, which
            // reads the chosen file only after the modal is gone.
            importUserPidViewController.ConfirmsCancel = true;
            importUserPidViewController.ViewClosing += HandleImportViewClosing;

            PresentViewController(new UINavigationController(importUserPidViewController), true, null);
        }

        /// <summary>
        /// A null or empty path gets the same message as a folder with no files.
        /// </summary>
        void importFromCsvFile (string file)
        {
            if (String.IsNullOrEmpty(file)) {
                IOSUtilities.DisplayMessageBox("Import User PIDs", "There are no valid files available to import. File name extensions must either be 'txt' or 'csv'", true);
                return;
            }

            // The reader owns the stream, so disposing the reader also closes the file.
            FileStream fs = File.OpenRead(file);
            StreamReader fileReader = new StreamReader(fs);
            List<AdvancedUserPID> advancedUserPidList = new List<WelmeBex.OBD2.AdvancedUserPID>();

            // The first empty line ends reading, and any lines after it are ignored.
            while (!fileReader.EndOfStream) {
                string line = fileReader.ReadLine();
                if (line.Equals(""))
                    break;

                // The names of the fields that an export writes first are no PID.
                if (line.Equals(DorsaRioUtilities.USER_DEFINED_PID_METADATA))
                    continue;

                // Split keeps empty fields ("a,,b" gives three). A line must have 14 to 25 fields,
                // so 13 commas are accepted and 12 are rejected.
                string[] lineItems = line.Split(new Char[] { DorsaRioUtilities.COMMA_CHAR }, StringSplitOptions.None);
                if (lineItems.Length < 14 || lineItems.Length > 25) {
                    // One bad line cancels the whole import: PIDs already parsed are dropped, and
                    // the message quotes the offending line.
                    IOSUtilities.DisplayMessageBox("Import User PIDs", string.Format("Invalid number of parameters in line: {0}.\n\rTherefore, the import process has been canceled at this time.", line), true);
                    fileReader.Dispose();
                    return;
                }

                // A null from FromStringArray counts as invalid characters and also cancels the
                // import.
                AdvancedUserPID advancedUserPID = AdvancedUserPID.FromStringArray(lineItems);

                if (advancedUserPID == null) {
                    IOSUtilities.DisplayMessageBox("Import User PIDs", string.Format("Invalid characters in line: {0}.\n\rTherefore, the import process has been canceled at this time.", line), true);
                    fileReader.Dispose();
                    return;
                }

                advancedUserPidList.Add(advancedUserPID);
            }

            fileReader.Dispose();

            // Only a file whose every line passed reaches the selection dialog.
            displayImportPidsDialog(advancedUserPidList);
        }

        /// <summary>
        /// A null or empty list returns quietly with no dialog. Each PID starts checked, and the
        /// Save item passes the chosen set to HandleSavePidClicked.
        /// </summary>
        void displayImportPidsDialog (List<AdvancedUserPID> pids)
        {
            if (pids == null || pids.Count <= 0)
                return;

            RootElement userPidRoot = new RootElement("User PIDs");
            Section pidSection = new Section("PIDs to Import");
            userPidRoot.Add(pidSection);

            foreach (AdvancedUserPID pid in pids)
            {
                AdvancedPidBooleanElement pidElement = new AdvancedPidBooleanElement(pid.Name, pid, true);
                pidSection.Add(pidElement);
            }

            // A plain BaseDialogViewController over the new root, with vertical bounce turned off.
            BaseDialogViewController pidImportViewController = new BaseDialogViewController() {
                Root = userPidRoot,
                TableView = { AlwaysBounceVertical = false }
            };

            // Select All and Select None set the switches and the PID objects in the same tap.
            UIBarButtonItem importPidsButton = new UIBarButtonItem("Select All", UIBarButtonItemStyle.Plain, delegate {
                pidSection.OfType<BooleanElement>().ToList().ForEach(e=>e.BoolValue = true);
                pids.ForEach(pid => pid.Enabled = true);
            });

            UIBarButtonItem selectNoneButton = new UIBarButtonItem("Select None", UIBarButtonItemStyle.Plain, delegate {
                pidSection.OfType<BooleanElement>().ToList().ForEach(e=>e.BoolValue = false);
                pids.ForEach(pid => pid.Enabled = false);
            });

            pidImportViewController.SetToolbarItems(new UIBarButtonItem[] { importPidsButton, selectNoneButton }, false);
            pidImportViewController.NavigationItem.SetRightBarButtonItem(new UIBarButtonItem(StyledStringElement.SAVE_TEXT, UIBarButtonItemStyle.Plain, HandleSavePidClicked), false);

            // Rows are matched to PIDs by Name and Pid text, so two imported PIDs with the same
            // name and PID both follow one switch.
            foreach(AdvancedPidBooleanElement element in pidSection) {
                element.ValueChanged += (object sender, EventArgs e) =>
                {
                    pids.ToList().ForEach(pid =>
                    {
                        if (pid.Name.Equals(element.Pid.Name) && pid.Pid.Equals(element.Pid.Pid))
                            pid.Enabled = element.BoolValue;
                    });
                };
            }

            // The toolbar is shown, since Select All and Select None live there.
            UINavigationController userPidNavigationController = new UINavigationController(pidImportViewController);
            userPidNavigationController.ModalTransitionStyle = UIModalTransitionStyle.FlipHorizontal;
            userPidNavigationController.ToolbarHidden = false;

            PresentViewController (userPidNavigationController, true, null);
        }

        /// <summary>
        /// Action sheet for the list. "Export PIDs" opens the export selector through editPid, and
        /// Cancel has no handler.
        /// </summary>
        void HandleMenuButtonClicked (object sender, EventArgs e)
        {
            UIAlertController menu = UIAlertController.Create("User Defined PIDs", null, UIAlertControllerStyle.ActionSheet);
            menu.AddAction(UIAlertAction.Create("Add A New PID", UIAlertActionStyle.Default, action => createNewPid()));
            menu.AddAction(UIAlertAction.Create("Add A Predefined PID", UIAlertActionStyle.Default, action => importPredefinedPid()));
            menu.AddAction(UIAlertAction.Create("Import PIDs", UIAlertActionStyle.Default, action => importPidsFromFile()));
            menu.AddAction(UIAlertAction.Create("Export PIDs", UIAlertActionStyle.Default, action => editPid()));
            menu.AddAction(UIAlertAction.Create("Remove All PIDs", UIAlertActionStyle.Destructive, action => promptRemoveAllPids()));
            menu.AddAction(UIAlertAction.Create(StyledStringElement.CANCEL_TEXT, UIAlertActionStyle.Cancel, null));
            PresentViewController(menu, true, null);
        }

        void promptRemoveAllPids() {
            // Button index 0 is "Remove All" (the destructive button comes first); index 1 is Cancel.
            UIActionSheet askDeletePids = new UIActionSheet ("Are you sure you want to remove all of the user defined PIDs?", null, "Cancel", "Remove All");

            askDeletePids.Clicked += delegate(object removePidsSender, UIButtonEventArgs removeDataEventArgs2)
            {
                if (removeDataEventArgs2.ButtonIndex == 0) {
                    // PIDs are removed one by one from the full list, and the list is built again
                    // once at the end.
                    foreach (AdvancedUserPID advancedUserPid in OBDSession.UnitOfWork.AdvancedUserPidRepository.GetAllAdvancedUserPids()) {
                        OBDSession.UnitOfWork.AdvancedUserPidRepository.RemoveAdvancedUserPid(advancedUserPid, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);
                    }
                    setupUserInterface();
                }
            };

            // The sheet is anchored to this view; the rebuild happens only after "Remove All" is
            // chosen.
            askDeletePids.ShowInView (View);
        }

        /// <summary>
        /// Same form as the edit path, built with a null PID, so CanDelete is false and Delete
        /// returns false. Module cells only update the values, since there is no stored PID to give
        /// a header.
        /// </summary>
        void createNewPid() {
            currentRoot = new UserPidRootElement("Add A New User Defined PID", null) {
                new Section("Name", "Name of the PID displayed to the user."),
                new Section("PID", "The PID used to identify the PID to request."),
                new Section(setPidMode(null), "Determines whether to request using OBDII mode 01 or 02"),
                new Section("Module Header", "The module address for sending the PID request.  This is required for ECU specific PIDs."),
                new Section("Response Bytes", "The expected number of response bytes from the PID."),
                new Section("Formula", "The formula for reading the response."),
                new Section("Description", "Displayed when the user requests a description of the PID."),
                new Section("Units", "Displayed with the PID value."),
                new Section("Min Value", "Minimum value of the PID."),
                new Section("Max Value", "Maximum value of the PID."),
                new Section("Enhanced Vehicle Manufacturer", "The mode 22 PID manufacturer"),
                new Section("Enhanced Supported PIDs", "Check if mode 22 PIDs are supported"),
                new Section("No Module Specific Setup") {
                    new RootElement("Module Specific Setup")
                    {
                        new Section("Module Specific Setup") {
                            new RootElement("Select A Module")
                            {
                                new Section {
                                new CellStyledStringElement("OBD Requests", () => {
                                    updateModuleValues("OBD");
                                })
                                { Accessory = UITableViewCellAccessory.None },
                                new CellStyledStringElement("Engine", () => {
                                    updateModuleValues("ENG");
                                })
                                { Accessory = UITableViewCellAccessory.None },
                                new CellStyledStringElement("Transmission", () => {
                                    updateModuleValues("TRANS");
                                })
                                { Accessory = UITableViewCellAccessory.None },
                                new CellStyledStringElement("ABS", () => {
                                    updateModuleValues("ABS");
                                })
                                { Accessory = UITableViewCellAccessory.None }
                                },
                                new Section {
                                new CellStyledStringElement("Supercharger", () => {
                                    updateModuleValues("SUPERCHARG");
                                })
                                { Accessory = UITableViewCellAccessory.None },
                                new CellStyledStringElement("Super Verbose", () => {
                                    updateModuleValues("SUPERVERBOSE");
                                })
                                { Accessory = UITableViewCellAccessory.None },
                                new CellStyledStringElement("Roof Control Module", () => {
                                    updateModuleValues("ROOFCONTROL");
                                })
                                { Accessory = UITableViewCellAccessory.None }
                                }
                            }
                        }
                    }
                }
            };

            // Create default section
            var nameEntryElement = new StyledEntryElement("", "(e.g. Boost)", "");
            nameEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
            nameEntryElement.Changed += delegate{
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            var pidEntryElement = new StyledEntryElement("", "(e.g. 120C)", "");
            pidEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
            pidEntryElement.Changed += delegate{
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            // Response bytes, min and max start as "0"; the text fields start empty.
            var responseBytesEntry = new StyledEntryElement("", "(e.g. 3)", 0.ToString());
            responseBytesEntry.KeyboardType = UIKeyboardType.NumberPad;
            responseBytesEntry.Changed += delegate{
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            // Create conversion formula section
            var formulaEntryElement = new StyledEntryElement("", "(e.g. ((B1 * 256) + B2) / 4)", "");
            formulaEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
            formulaEntryElement.Changed += delegate{
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            // Create description section
            var descriptionMultilineEntryElement = new StyledMultilineEntryElement("", "You can enter a description for the PID here.", "");
            descriptionMultilineEntryElement.AutocapitalizationType = UITextAutocapitalizationType.None;
            descriptionMultilineEntryElement.Changed += delegate{
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            var unitsEntryElement = new StyledEntryElement("", "(e.g. RPM, PSI)", "");
            unitsEntryElement.AutocapitalizationType = UITextAutocapitalizationType.None;
            unitsEntryElement.Changed += delegate{
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            var minValueEntryElement = new StyledEntryElement("", "", 0.ToString());
            minValueEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
            minValueEntryElement.Changed += delegate{
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            var maxValueEntryElement = new StyledEntryElement("", "", 0.ToString());
            maxValueEntryElement.KeyboardType = UIKeyboardType.ASCIICapable;
            maxValueEntryElement.Changed += delegate{
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            // false.ToString() makes the manufacturer entry start with the text "False".
            var enhancedManufacturerEntry = new StyledEntryElement("", "", false.ToString());
            enhancedManufacturerEntry.KeyboardType = UIKeyboardType.ASCIICapable;
            enhancedManufacturerEntry.Changed += delegate {
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            var enhancedSupportedPidCheckBox = new StyledCheckBoxElement("");
            enhancedSupportedPidCheckBox.OverrideCheckmarkImage = new UIImage(NSData.FromFile("Images/User Interface/checkmark.png"));
            enhancedSupportedPidCheckBox.ValueChanged += delegate {
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            var transmitHeaderEntry = new StyledEntryElement("", "", "");
            transmitHeaderEntry.KeyboardType = UIKeyboardType.ASCIICapable;
            transmitHeaderEntry.Changed += delegate {
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            var receiveAttributesEntry = new StyledEntryElement("", "", "");
            receiveAttributesEntry.KeyboardType = UIKeyboardType.ASCIICapable;
            receiveAttributesEntry.Changed += delegate {
                UIBarButtonItem saveButtonItem = NavigationItem.RightBarButtonItem;
                if (saveButtonItem != null)
                    saveButtonItem.Enabled = true;
            };

            currentRoot[0].Add(nameEntryElement);
            currentRoot[1].Add(pidEntryElement);
            currentRoot[2].Add(setPidMode2(null));
            currentRoot[3].Add(setModuleHeader(null));
            currentRoot[4].Add(responseBytesEntry);
            currentRoot[5].Add(formulaEntryElement);
            currentRoot[6].Add(descriptionMultilineEntryElement);
            currentRoot[7].Add(unitsEntryElement);
            currentRoot[8].Add(minValueEntryElement);
            currentRoot[9].Add(maxValueEntryElement);
            currentRoot[10].Add(enhancedManufacturerEntry);
            currentRoot[11].Add(enhancedSupportedPidCheckBox);
            ((RootElement)currentRoot[12][0])[0].Add(transmitHeaderEntry);
            ((RootElement)currentRoot[12][0])[0].Add(receiveAttributesEntry);

            // Closing works as in the edit path: the save handler is detached, currentRoot is
            // disposed unless flagged and then cleared, and the list is rebuilt after dismissal.
            var editPidViewController = new UserDefinedPidEditorView(currentRoot);
            editPidViewController.ModalTransitionStyle = UIModalTransitionStyle.CoverVertical;

            editPidViewController.ViewClosing += delegate {
                 NavigationItem.RightBarButtonItem.Clicked -= HandleSavePidClicked;
            };

            editPidViewController.ViewClosed += delegate(object s2, ViewClosingEventArgs e2) {
                if (!e2.DisposeRootElement)
                {
                    currentRoot.Dispose();
                }

                currentRoot = null;

                PresentedViewController.DismissViewController(true, setupUserInterface);
            };

            UINavigationController navController = new UINavigationController(editPidViewController);
            navController.ModalTransitionStyle = UIModalTransitionStyle.FlipHorizontal;

            // Presented with no completion, unlike the edit path's EditPidClicked.
            PresentViewController(navController, true, null);
        }

        /// <summary>
        /// Opens the export selector on ".csv"; the chosen file is handled by
        /// HandleExportViewClosing.
        /// </summary>
        void editPid() {
            ManagedFileSelectorDialogViewController<BasicFileTypeImageFactory> exportUserPidViewController = new ManagedFileSelectorDialogViewController<BasicFileTypeImageFactory>("Export User PIDs", ".csv");
            exportUserPidViewController.ConfidentialityOptionsChanged += (object sender, ConfidentialityOptionsChangedEventArgs e) =>
            {
                Utility.setDefaultConfidentialityOptions(e);
                GlobalSettings.WriteSettingsToDefaultsStore();
            };
            exportUserPidViewController.ConfirmsCancel = true;
            exportUserPidViewController.ViewClosing += HandleExportViewClosing;

            PresentViewController(new UINavigationController(exportUserPidViewController), true, null);
        }

        private void exportToCsvFile (string file)
        {
            // A null or empty path ends the export with a message.
            if (string.IsNullOrEmpty (file)) {
                IOSUtilities.DisplayMessageBox ("Export User PIDs", "The selected file was null or empty.", true);
                return;
            }

            // An IOException while writing ends the export with no message.
            try {
                // Path.GetExtension keeps the dot ("pids.csv" gives ".csv"), and that text must be
                // in SupportedTextFileExt.
                if (!TextFileWriter.SupportedTextFileExt.Contains (Path.GetExtension (file))) {
                    IOSUtilities.DisplayMessageBox ("Export User PIDs", NotSupportedFileTypeWarning, true);
                    return;
                }

                // Any supported extension is written through CsvFileWriter.
                TextFileWriter writer = new CsvFileWriter (file);

                // The field-name line is written first; importFromCsvFile skips exactly this line.
                writer.WriteLine (DorsaRioUtilities.USER_DEFINED_PID_METADATA);

                foreach (AdvancedUserPID advancedUserPid in OBDSession.UnitOfWork.AdvancedUserPidRepository.GetAllAdvancedUserPids()) {
                    // One line per stored PID from ToString; the import reads these back with
                    // FromStringArray.
                    writer.WriteLine (advancedUserPid.ToString ());
                }
                
                writer.Close ();
            } catch (IOException) {
            }
        }

        /// <summary>
        /// Raises GoBackToLastView with default args, so DisposeRootElement and Result are both
        /// false.
        /// </summary>
        private void goBack () {
            ViewClosingEventArgs e = new ViewClosingEventArgs();

            GoBackToLastView(e);
        }

        /// <summary>
        /// Disposes the root (of an editor, if one was open) only when the args do not ask for it,
        /// then reloads section 0 once the modal is gone and reads the file chosen.
        /// </summary>
        private void HandleImportViewClosing (object s2, ViewClosingEventArgs e2)
        {
            // currentRoot is null here unless an editor form is still held.
            if (!e2.DisposeRootElement && currentRoot != null) {
                currentRoot.Dispose ();
            }

            currentRoot = null;

            // Section 0 is reloaded only once the modal is gone. The file is imported only when
            // Result is true, and it is read from the sender, cast to the selector type.
            PresentedViewController.DismissViewController (true, delegate {
                Root.Reload (Root [0], UITableViewRowAnimation.Automatic);
                if (e2.Result)
                    importFromCsvFile (((ManagedFileSelectorDialogViewController<BasicFileTypeImageFactory>)s2).SelectedFile);
            });
        }

        /// <summary>
        /// Switch element that keeps the PID it stands for; the import dialog matches rows through
        /// Pid.Name and Pid.Pid.
        /// </summary>
        private class AdvancedPidBooleanElement : StyledBooleanElement
        {
            public AdvancedPidBooleanElement (string caption, AdvancedUserPID pid, bool value)
                : base (caption, value)
            {
                Pid = pid;
            }

            public AdvancedUserPID Pid {
                get;
                private set;
            }
        }

        /// <summary>
        /// Switch element that keeps its name/manufacturer category.
        /// </summary>
        private class NameManufacturerBooleanElement : StyledBooleanElement
        {
            public NameManufacturerBooleanElement (string caption, NameManufacturerCategory item, bool value)
                : base (caption, value)
            {
                Item = item;
            }

            public NameManufacturerCategory Item {
                get;
                private set;
            }
        }

        /// <summary>
        /// Form root carrying the stored PID, or null for a new one; IDeletable lets code that
        /// knows only that interface delete the PID.
        /// </summary>
        private class UserPidRootElement : StyledRootElement, IDeletable
        {
            public UserPidRootElement (string caption, AdvancedUserPID userPid)
                : base (caption)
            {
                UserPid = userPid;
            }

            public AdvancedUserPID UserPid {
                get;
                private set;
            }

            /// <summary>
            /// Whether the form is of a stored PID, which can be deleted.
            /// </summary>
            public bool CanDelete {
                get { return UserPid != null; }
            }

            /// <summary>
            /// Removes the form's stored PID from the repository.
            /// </summary>
            public bool Delete ()
            {
                if (!CanDelete)
                    return false;
                // Removes the PID with the repository's own DataProvider; the list is not rebuilt
                // here.
                OBDSession.UnitOfWork.AdvancedUserPidRepository.RemoveAdvancedUserPid (UserPid, OBDSession.UnitOfWork.AdvancedUserPidRepository.DataProvider);
                return true;
            }
        }
    }
}
