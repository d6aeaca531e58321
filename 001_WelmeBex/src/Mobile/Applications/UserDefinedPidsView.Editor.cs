using System;
using System.Linq;
using MonoTouch.Dialog;
using UIKit;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// The user-defined PIDs screen's form parts, the hand-over to the editor, and the file pickers' endings.
    /// </summary>
    public partial class UserDefinedPidsView
    {
        /// <summary>
        /// Shown when a PID file is not a text file.
        /// </summary>
        const string NotSupportedFileTypeWarning = "The file name must end with .txt or .csv.";

        /// <summary>
        /// The form of the PID being added or edited; null while no editor is open.
        /// </summary>
        UserPidRootElement currentRoot;

        /// <summary>
        /// The editor shown over the list.
        /// </summary>
        UserDefinedPidEditorView PresentedEditor {
            get { return (UserDefinedPidEditorView)((UINavigationController)PresentedViewController).ViewControllers[0]; }
        }

        /// <summary>
        /// The caption of the form's mode section, with the service a stored PID is saved with.
        /// </summary>
        static string setPidMode (AdvancedUserPID pid)
        {
            return pid == null ? "Mode" : "Mode (saved as " + pid.PidMode + ")";
        }

        /// <summary>
        /// The form's choice of service: 01 (current data) or 02 (freeze frame).
        /// </summary>
        static Element setPidMode2 (AdvancedUserPID pid)
        {
            return new RootElement ("Mode", new RadioGroup (pid != null && pid.PidMode == "02" ? 1 : 0)) {
                new Section { new RadioElement ("01"), new RadioElement ("02") }
            };
        }

        /// <summary>
        /// The form's module header field.
        /// </summary>
        static Element setModuleHeader (AdvancedUserPID pid)
        {
            return new StyledEntryElement ("", "(e.g. 7E0)", pid == null ? "" : pid.Header) { KeyboardType = UIKeyboardType.ASCIICapable };
        }

        /// <summary>
        /// Makes the module the one the editor's PID is read from, and checks its row (the row whose caption,
        /// without spaces, starts with the module's code).
        /// </summary>
        void updateModuleValues (string moduleName)
        {
            PresentedEditor.ModuleName = moduleName;
            RootElement modules = (RootElement)((RootElement)currentRoot[12][0])[0][0];
            foreach (CellStyledStringElement row in modules.SelectMany (section => section)) {
                bool chosen = row.Caption.Replace (" ", "").StartsWith (moduleName, StringComparison.OrdinalIgnoreCase);
                row.Accessory = chosen ? UITableViewCellAccessory.Checkmark : UITableViewCellAccessory.None;
            }
        }

        /// <summary>
        /// Shows the PID's transmit header and receive attributes when the module is the one they were set for,
        /// and clears them for another.
        /// </summary>
        void updateTransmitHeaderAndReceiveAttributes (AdvancedUserPID pid, string moduleName)
        {
            bool same = string.Equals (pid.ModuleName, moduleName, StringComparison.OrdinalIgnoreCase);
            Section setup = ((RootElement)currentRoot[12][0])[0];
            ((EntryElement)setup[1]).Value = same ? pid.TransmitHeader : "";
            ((EntryElement)setup[2]).Value = same ? pid.ReceiveAttributes : "";
        }

        /// <summary>
        /// Once the editor of a stored PID shows, tells it which PID it edits.
        /// </summary>
        void EditPidClicked ()
        {
            PresentedEditor.StoredPid = currentRoot.UserPid;
            PresentedEditor.ModuleName = currentRoot.UserPid.ModuleName;
        }

        /// <summary>
        /// Save of the import list: keeps the PIDs checked, closes the list and shows them.
        /// </summary>
        void HandleSavePidClicked (object sender, EventArgs e)
        {
            BaseDialogViewController importList = (BaseDialogViewController)((UINavigationController)PresentedViewController).TopViewController;
            AdvancedUserPidRepository repository = OBDSession.UnitOfWork.AdvancedUserPidRepository;
            foreach (AdvancedPidBooleanElement element in importList.Root[0].Where (element => ((BooleanElement)element).BoolValue)) {
                repository.AddAdvancedUserPid (element.Pid, repository.DataProvider);
            }
            PresentedViewController.DismissViewController (true, setupUserInterface);
        }

        /// <summary>
        /// Once the export picker closes with a file, writes the PIDs to it.
        /// </summary>
        void HandleExportViewClosing (object sender, ViewClosingEventArgs e)
        {
            PresentedViewController.DismissViewController (true, null);
            if (e.Result) {
                exportToCsvFile (((ManagedFileSelectorDialogViewController<BasicFileTypeImageFactory>)sender).SelectedFile);
            }
        }

        /// <summary>
        /// Goes back to the screen before this one, and tells those listening that it closes.
        /// </summary>
        void GoBackToLastView (ViewClosingEventArgs e)
        {
            NavigationController.PopViewController (true);
            OnViewClosing (e);
        }
    }
}
