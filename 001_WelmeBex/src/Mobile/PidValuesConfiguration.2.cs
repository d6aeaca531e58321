using System.Collections;
using System.Collections.Generic;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile
{
    /// <summary>
    /// The logged items, in their sort order.
    /// </summary>
    internal partial class PidValuesConfiguration
    {
        public IEnumerator<LoggableItem> GetEnumerator()
        {
            return loggableItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
