/*
 * Event arguments carrying a QuarterMileResults value, set once in the constructor and read-only
 * after that.
 */
using System;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
    internal class QuarterMileResultsEventArgs : EventArgs
    {
        public QuarterMileResults Results
        {
            get;
            private set;
        }

        public QuarterMileResultsEventArgs(QuarterMileResults results)
            : base()
        {
            Results = results;
        }
    }
}
