/*
 * Tracks which licence-agreement version the user has accepted and where the agreement text lives
 * in the app directory.
 */
using WelmeBex.Shared.Localization;
using UIKit;
using WelmeBex.Utilities;
using System.IO;
using Foundation;

namespace WelmeBex.Mobile.Applications
{
    static class LicenseHelper
    {
        /// <summary>
        /// Raising this number invalidates earlier acceptances; for example, a stored 5 fails the
        /// check below once this becomes 6.
        /// </summary>
        internal const int LicenseAgreementVersion = 5;

        public static bool DidAcceptLicenseAgreement {
            get {
                // Uses >=, so a stored version above the current one still counts as accepted.
                return Preferences.AcceptedLicenseAgreementVersion.Value >= LicenseAgreementVersion;
            }
        }

        /// <summary>
        /// Records that the user accepted this version of the licence agreement.
        /// </summary>
        internal static void AcceptLicense()
        {
            Preferences.AcceptedLicenseAgreementVersion.Value = LicenseAgreementVersion;
        }

        internal static string LicenseAgreementPath
        {
            get
            {
                // The agreement file is expected in the application directory.
                return Path.Combine(ConfigurationManager.ApplicationDirectory, "LicenseAgreement.txt");
            }
        }
    }
}
