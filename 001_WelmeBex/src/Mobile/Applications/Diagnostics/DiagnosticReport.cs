using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Diagnostics
{
    /// <summary>
    /// A diagnostic report of the connected vehicle: its items (monitor status, trouble codes, freeze frame, oxygen
    /// sensor tests, on-board tests, vehicle information and PID values), read one after the other, and the modules
    /// they are read from.
    /// </summary>
    class DiagnosticReport : IEnumerable<DiagnosticItem>
    {
        #region Fields

        private readonly List<DiagnosticItem> items;
        private readonly Dictionary<int, Module> modules = new Dictionary<int, Module>();

        #endregion

        #region Initialization

        /// <summary>
        /// A report of every kind of item, all selected, nothing read yet.
        /// </summary>
        internal DiagnosticReport()
        {
            items = Enum.GetValues(typeof(DiagnosticItemKind)).Cast<DiagnosticItemKind>().Select(kind => new DiagnosticItem(kind)).ToList();
        }

        /// <summary>
        /// A copy of the report and of what its items read.
        /// </summary>
        internal DiagnosticReport(DiagnosticReport report)
        {
            items = report.items.Select(item => new DiagnosticItem(item)).ToList();
            ReportExecutionTime = report.ReportExecutionTime;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The number of items.
        /// </summary>
        internal int ItemCount
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The milliseconds the modules' communication took to start during the read.
        /// </summary>
        internal double ReportExecutionTime { get; set; }

        /// <summary>
        /// The on-board test results the report read (none before its on-board tests are read).
        /// </summary>
        internal Service06Results MonitorTestResults
        {
            get
            {
                return items.First(item => item.Kind == DiagnosticItemKind.Service06).Data as Service06Results
                    ?? new Service06Results(new List<TestModuleResult>());
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Forgets what the items read and how the modules' communication went; false when nothing can be read (the
        /// scan tool's connection to the vehicle is not up and running).
        /// </summary>
        internal bool ClearResults()
        {
            foreach (DiagnosticItem item in items)
            {
                item.Clear();
            }
            modules.Clear();
            return ScanToolConnectionManager.EnsureScanToolConnectionIsActiveWhenReadDataCalled();
        }

        /// <summary>
        /// The module the requests sent to the identifier reach.
        /// </summary>
        internal Module GetModuleForId(int txCanId)
        {
            Module module;
            if (!modules.TryGetValue(txCanId, out module))
            {
                modules[txCanId] = module = new Module(txCanId);
            }
            return module;
        }

        /// <summary>
        /// What went wrong in the communication with the modules, one text per module that had a problem.
        /// </summary>
        internal IList<string> GetModuleCommunicationErrors()
        {
            return modules.Values.Where(module => module.ErrorText != null).Select(module => module.ErrorText).ToList();
        }

        /// <summary>
        /// How the read went: Available when the vehicle gave any of the items, else NotAvailable.
        /// </summary>
        internal DiagnosticItemState GetScanState()
        {
            return items.Any(item => item.Data != null) ? DiagnosticItemState.Available : DiagnosticItemState.NotAvailable;
        }

        /// <inheritdoc/>
        public IEnumerator<DiagnosticItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
