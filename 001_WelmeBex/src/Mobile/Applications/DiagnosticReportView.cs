using System;
using System.Linq;
using System.Threading;

using CoreBluetooth;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Utilities;
using WelmeBex.Utilities.Diagnostics;
using WelmeBex.WebServices;
using WelmeBex.WebServices.iOS;
using WelmeBex.Mobile.Applications.Diagnostics;
using WelmeBex.Utilities.OBD2.CANbus;
using WelmeBex.OBD2;
using WelmeBex.Utilities.OBD2.iOS;
using WelmeBex.Resources;

#if PLUSID
using PlusID.iOS;
#endif

using ZipArchive;
using WelmeBex.Utilities.VehicleManagement;
using WelmeBex.Utilities;
using WelmeBex.Utilities.OBD2;

namespace WelmeBex.Mobile.Applications
{
    public class DiagnosticReportView : ScanToolConnectionDialogViewController, IDiagnosticReportView
    {
        private class StoredVehicleDataItemRadioElement : StyledRadioElement, IDeletable
        {
            public StoredVehicleDataItem VehicleDataItem
            {
                get;
                private set;
            }

            private void updateCaption()
            {
                Caption = string.Format("{0} {1}", VehicleDataItem.VIN, VehicleDataItem.CapturedAt);
            }
        }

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

        protected override void ReadData()
        {
            (new System.Threading.Thread(ReadDataCore) { Name = "DiagnosticReportView ReadDataThread" }).Start();
        }

        private void ReadDataCore()
        {       
        }

        private void createNewReport()
        {
        }

        private void setRowState(DiagnosticReportElement rowItem, DiagnosticItemState state)
        {
        }

        private void setData(DiagnosticReportElement rowItem, DiagnosticItemState state, object item)
        {
            NavigationItem.RightBarButtonItem.Enabled = ((Root.Last() as StyledSection).First() as DiagnosticReportElement).State != DiagnosticItemState.Waiting;
        }

        private void showSelectReportDialog()
        {
        }
                
        private class DiagnosticReportElement : CellStyledStringElement
        {
            private DiagnosticItemState _state;

            public DiagnosticItemState State
            {
                get
                {
                    return _state;
                }
                set
                {
                    _state = value;
                }
            }

            private void HandleAccessoryTapped()
            {
            }

            public void SetItem(object item, DiagnosticItemState state)
            {
            }

            private void updateState()
            {
            }
        }

        private void shareDiagnosticReport(DiagnosticReport report)
        {
        }

        private void storeDiagnosticReport(DiagnosticReport report)
        {
        }

        /// <summary>
        /// Handles the menu button clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void HandleMenuButtonClicked(object sender, EventArgs e)
        {
        }

        void DiagnosticReportSequencer_DiagnosticReportComplete(object sender, EventArgs e)
        {
        }

        void IDiagnosticReportView.SetItemData(DiagnosticItem item, DiagnosticItemState state, object itemData)
        {
        }

        void IDiagnosticReportView.SetItemState(DiagnosticItem item, DiagnosticItemState itemState)
        {
        }
    }
}
