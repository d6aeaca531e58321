using System;
using System.Linq;
using MonoTouch.Dialog;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// The user-defined PID editor's form: the PID it shows, and its Save.
    /// </summary>
    public partial class UserDefinedPidEditorView
    {
        /// <summary>
        /// The editor of the form's root (its sections as the user-defined PIDs screen builds them).
        /// </summary>
        public UserDefinedPidEditorView (RootElement root)
        {
            Root = root;
        }

        /// <summary>
        /// The stored PID the form edits; null for a new PID.
        /// </summary>
        internal AdvancedUserPID StoredPid { get; set; }

        /// <summary>
        /// The module chosen for the PID: OBD requests unless another is.
        /// </summary>
        internal string ModuleName { get; set; } = "OBD";

        /// <summary>
        /// The PID as the form shows it (with the stored PID's key and on/off state; a new PID is on).
        /// </summary>
        internal AdvancedUserPID UserPid {
            get {
                Section setup = ((RootElement)Root[12][0])[0];
                int responseBytes;
                int.TryParse (text (4), out responseBytes);
                return new AdvancedUserPID {
                    Id = StoredPid == null ? 0 : StoredPid.Id,
                    Enabled = StoredPid == null || StoredPid.Enabled,
                    Name = text (0),
                    Pid = text (1),
                    PidMode = ((RootElement)Root[2][0]).RadioSelected == 1 ? "02" : "01",
                    Header = text (3),
                    ResponseBytes = responseBytes,
                    Formula = text (5),
                    Description = text (6),
                    Units = text (7),
                    MinValue = text (8),
                    MaxValue = text (9),
                    EnhancedManufacturer = text (10),
                    Pid22Supported = ((BooleanElement)Root[11][0]).Value.ToString (),
                    ModuleName = ModuleName,
                    TransmitHeader = ((EntryElement)setup[1]).Value,
                    ReceiveAttributes = ((EntryElement)setup[2]).Value,
                };
            }
        }

        /// <summary>
        /// Keeps the PID, unless its name is empty or its formula does not read over its response bytes (a
        /// message says which); then the editor closes.
        /// </summary>
        void HandleSavePidClicked (object sender, EventArgs e)
        {
            AdvancedUserPID pid = UserPid;
            string refusal = string.IsNullOrWhiteSpace (pid.Name) ? "Enter the name of the PID." : null;
            if (refusal == null) {
                try {
                    PID.EvaluateFormula (pid.Formula, Enumerable.Repeat ((byte)1, Math.Max (pid.ResponseBytes, 0)).ToArray ());
                } catch (Exception ex) when (ex is FormatException || ex is ArithmeticException) {
                    refusal = ex.Message;
                }
            }
            if (refusal != null) {
                IOSUtilities.DisplayMessageBox (Title, refusal, true);
                return;
            }

            AdvancedUserPidRepository repository = OBDSession.UnitOfWork.AdvancedUserPidRepository;
            if (StoredPid == null)
                repository.AddAdvancedUserPid (pid, repository.DataProvider);
            else
                repository.UpdateAdvancedUserPid (pid, repository.DataProvider);
            NotifyViewClosed ();
        }

        string text (int section)
        {
            return ((EntryElement)Root[section][0]).Value;
        }
    }
}
