using WelmeBex.Shared.Localization;
using UIKit;
using WelmeBex.Utilities;
using System.IO;
using Foundation;
using WelmeBex.Shared.Utilities;

namespace WelmeBex.Mobile.Applications
{
    static class LicenseHelper
    {
        /// <summary>
        /// Acceptance covers this version and any higher one, e.g. a stored 6 counts as accepted, a
        /// stored 4 does not.
        /// </summary>
        internal const int LicenseAgreementVersion = 5;

        public static bool DidAcceptLicenseAgreement {
            get {
                return Preferences.AcceptedLicenseAgreementVersion.Value >= LicenseAgreementVersion;
            }
        }

        internal static string LicenseAgreementPath
        {
            get
            {
                return Path.Combine(ConfigurationManager.ApplicationDirectory, "LicenseAgreement.txt");
            }
        }
    }
}
