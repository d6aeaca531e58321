using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Diagnostics
{
    /// <summary>
    /// The part of the vehicle a diagnostic report's items are read from, known by the CAN identifier its requests
    /// are sent to, with how its communication went.
    /// </summary>
    class Module
    {
        /// <summary>
        /// The module that the requests sent to the identifier reach.
        /// </summary>
        internal Module(int txCanId)
        {
            EcuId = EcuId.FromHeader(txCanId.ToString("X3", System.Globalization.CultureInfo.InvariantCulture));
            CommunicationStartState = new ModuleCommunicationState();
        }

        /// <summary>
        /// The module's address.
        /// </summary>
        internal EcuId EcuId { get; }

        /// <summary>
        /// How the starts of communication with the module went.
        /// </summary>
        internal ModuleCommunicationState CommunicationStartState { get; }

        /// <summary>
        /// What went wrong in the communication with the module; null when nothing did.
        /// </summary>
        internal string ErrorText { get; set; }

        /// <summary>
        /// Makes sure the module can be talked to: the scan tool's connection to the vehicle is up and running (the
        /// adapter reaches the module through it, so there is nothing more to start). A start that fails counts as
        /// a read error.
        /// </summary>
        internal bool InitializeCommunicationIfRequired()
        {
            if (ScanToolConnectionManager.EnsureScanToolConnectionIsActiveWhenReadDataCalled())
            {
                CommunicationStartState.ConsecutiveReadErrors = 0;
                return true;
            }
            CommunicationStartState.ReadErrors++;
            CommunicationStartState.ConsecutiveReadErrors++;
            return false;
        }
    }

    /// <summary>
    /// The count of failed starts of communication with a module.
    /// </summary>
    class ModuleCommunicationState
    {
        /// <summary>
        /// The failed starts since the report's read began.
        /// </summary>
        internal int ReadErrors { get; set; }

        /// <summary>
        /// The failed starts since the last one that worked.
        /// </summary>
        internal int ConsecutiveReadErrors { get; set; }
    }
}
