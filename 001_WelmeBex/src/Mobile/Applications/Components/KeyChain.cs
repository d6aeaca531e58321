namespace WelmeBex.Mobile.Applications.Components
{
    /// <summary>
    /// A static class for abstracting away iOS device's internal keychain
    /// for storing information securely on the device.
    /// </summary>
    public static partial class KeyChain
    {
        /// <summary>
        /// A string that represents the device's service name.
        /// </summary>
        private static readonly string ServiceName = GetDeviceId();
    }
}
