using WelmeBex.OBD2;

namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// A simple class containing a static member that defines the
    /// communication types supported by the iPhone variant of the
    /// app. As more communication types are added, they appear here
    /// to make them easily accessible.
    /// </summary>
    internal static class SupportedCommunicationTypesHelper
    {
        /// <summary>
        /// Only read access is exposed; the array lists the interface types this iPhone build
        /// accepts.
        /// </summary>
        public static InterfaceCommunicationType[] CommunicationTypes 
        { 
            get; 
        }
    }
}
