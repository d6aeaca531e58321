using System.Collections.Generic;

namespace WatchExtension
{
    partial class TimeEntryInterfaceController
    {
        /// <summary>
        /// The digits typed so far (six at the most).
        /// </summary>
        string typedDigits = string.Empty;

        /// <summary>
        /// The typed time as shown: its digits in Header1 to Header5, and a.m. or p.m. in Header6.
        /// </summary>
        readonly Dictionary<string, string> PresentableDictionary = new Dictionary<string, string>();
    }
}
