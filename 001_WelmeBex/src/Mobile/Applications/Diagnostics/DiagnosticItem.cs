using System.Linq;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Connection;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications.Diagnostics
{
    /// <summary>
    /// One section of a diagnostic report: what it reads, whether it is read, the request it sends and what the
    /// vehicle gave.
    /// </summary>
    class DiagnosticItem
    {
        #region Initialization

        /// <summary>
        /// A selected item of the kind, sent to all the vehicle's ECUs, with nothing read yet.
        /// </summary>
        internal DiagnosticItem(DiagnosticItemKind kind)
        {
            Kind = kind;
            Selected = true;
            ModePid = new ModePid(ModePid.FunctionalRequestId);
        }

        /// <summary>
        /// A copy of the item, with what it read.
        /// </summary>
        internal DiagnosticItem(DiagnosticItem item)
        {
            Kind = item.Kind;
            Selected = item.Selected;
            ModePid = item.ModePid;
            Data = item.Data;
        }

        #endregion

        #region Properties

        /// <summary>
        /// What the item reads.
        /// </summary>
        internal DiagnosticItemKind Kind { get; }

        /// <summary>
        /// Whether the item is read with the report.
        /// </summary>
        internal bool Selected { get; set; }

        /// <summary>
        /// Where the item's request is sent.
        /// </summary>
        internal ModePid ModePid { get; }

        /// <summary>
        /// The CAN identifier the item's request is sent to.
        /// </summary>
        internal int TxCanId
        {
            get { return ModePid.TxCanId; }
        }

        /// <summary>
        /// What the vehicle gave: a <see cref="MonitorStatusInfo"/>, <see cref="TroubleCodeGroup"/>,
        /// <see cref="FreezeFrame"/>, <see cref="Service05Results"/>, <see cref="Service06Results"/>,
        /// <see cref="Service09Results"/> or the list of <see cref="GenericPIDResponse"/>; null until it is read, or
        /// when the vehicle gave none; a freeze frame without a code is the vehicle's answer that it has none stored.
        /// </summary>
        internal object Data { get; private set; }

        /// <summary>
        /// The item's name as the user sees it.
        /// </summary>
        internal string Name
        {
            get
            {
                switch (Kind)
                {
                    case DiagnosticItemKind.MonitorStatus:
                        return Localizer.S("Monitor Status");
                    case DiagnosticItemKind.TroubleCodes:
                        return Localizer.S("Trouble Codes");
                    case DiagnosticItemKind.FreezeFrame:
                        return Localizer.S("Freeze Frame");
                    case DiagnosticItemKind.Service05:
                        return Localizer.S("Oxygen Sensors");
                    case DiagnosticItemKind.Service06:
                        return Localizer.S("On Board Tests");
                    case DiagnosticItemKind.Service09:
                        return Localizer.S("Vehicle Information");
                    default:
                        return Localizer.S("PID Values");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Forgets what the item read.
        /// </summary>
        internal void Clear()
        {
            Data = null;
        }

        /// <summary>
        /// Reads the item from the vehicle through the scan tool; whether the vehicle gave it (a stored freeze frame,
        /// for the freeze frame).
        /// </summary>
        internal bool Read()
        {
            ScanTool scanTool = ScanTool.Instance;
            try
            {
                switch (Kind)
                {
                    case DiagnosticItemKind.MonitorStatus:
                        Data = ScanToolOperations.Instance.getMonitorStatus();
                        break;
                    case DiagnosticItemKind.TroubleCodes:
                        Data = scanTool.ReadTroubleCodes(ReadCodeOptions.Default);
                        break;
                    case DiagnosticItemKind.FreezeFrame:
                        int errorCode;
                        FreezeFrame frame = scanTool.ReadFreezeFrame(out errorCode);
                        Data = frame;
                        return frame != null && frame.TroubleCode != null;
                    case DiagnosticItemKind.Service05:
                        Service05Results oxygenSensors = ScanToolOperations.Instance.GetOxygenSensors();
                        Data = oxygenSensors.Success ? oxygenSensors : null;
                        break;
                    case DiagnosticItemKind.Service06:
                        Service06Results onBoardTests = ScanToolOperations.Instance.GetTestResults();
                        Data = onBoardTests.Success ? onBoardTests : null;
                        break;
                    case DiagnosticItemKind.Service09:
                        Data = new VehicleInformationReader(scanTool, CommunicationProtocol.Unknown, null).ReadData();
                        break;
                    default:
                        bool englishUnits = Preferences.Current.UnitSystem == UnitSystem.Standard;
                        Data = scanTool.ReadSupportedPids().Select(pid => readPid(scanTool, pid, englishUnits)).Where(value => value != null).ToList();
                        break;
                }
            }
            catch (ScanToolException)
            {
                Data = null;
            }
            return Data != null;
        }

        private static GenericPIDResponse readPid(ScanTool scanTool, PID pid, bool englishUnits)
        {
            try
            {
                return GenericPIDResponse.FromData(pid.Number, scanTool.ReadPid(pid), englishUnits);
            }
            catch (NoDataException)
            {
                return null;
            }
        }

        #endregion
    }
}
