using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile
{
    /// <summary>
    /// The logged items, in their sort order, and those saved read back.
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

        /// <summary>
        /// Adds the items saved in the file (the parameters of service 01 the app reads); nothing without a file.
        /// </summary>
        internal void Load()
        {
            if (!File.Exists(Filepath))
                return;

            XmlDocument document = new XmlDocument();
            document.Load(Filepath);
            foreach (XmlElement item in document.DocumentElement.SelectNodes("PidItem"))
            {
                PID pid = item.GetAttribute("Mode") == "01" ? PID.Find(Convert.ToInt32(item.GetAttribute("PID"), 16)) : null;
                if (pid != null)
                    Add(new PIDLoggableItem(pid));
            }
            SaveRequired = false;
        }
    }
}
