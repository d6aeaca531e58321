/*
 * Pairs a dashboard's information with its vehicle and its selection state in a dashboard
 * selector. The constructor records the same state twice: InitialSelectedState stays fixed, while
 * SelectedState can be changed from outside. The two can therefore be compared to tell whether the
 * selection changed.
 */
using WelmeBex.Utilities.DashboardManagement.Repository;
using WelmeBex.Utilities.VehicleManagement;

namespace WelmeBex.Mobile.Applications
{
    internal class DashboardInformationAndSelectedState
    {
        private DashboardInformation dashboardInformation;
        private DashboardSelectorSelectionStates initialSelectedState;
        private DashboardSelectorSelectionStates selectedState;
        private Vehicle activeVehicle;

        internal DashboardInformation DashboardInformation
        {
            get => dashboardInformation;
            private set => dashboardInformation = value;
        }

        internal DashboardSelectorSelectionStates InitialSelectedState
        {
            get => initialSelectedState;
            private set => initialSelectedState = value;
        }

        internal DashboardSelectorSelectionStates SelectedState
        {
            get => selectedState;
            // The only setter open to other code; every other property is set once in the
            // constructor.
            set => selectedState = value;
        }

        internal Vehicle ActiveVehicle
        {
            get => activeVehicle;
            private set => activeVehicle = value;
        }

        internal DashboardInformationAndSelectedState(DashboardInformation dashboardInformation, DashboardSelectorSelectionStates selectedState, Vehicle activeVehicle)
        {
            DashboardInformation = dashboardInformation;
            InitialSelectedState = selectedState;
            SelectedState = selectedState;
            ActiveVehicle = activeVehicle;
        }
    }
}
