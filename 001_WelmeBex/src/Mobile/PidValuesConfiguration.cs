/*
 * Keeps the items chosen for logging, both PID items and sensor items, and writes them to an XML
 * file in the application data directory. Add, Remove and RemoveAll keep a parallel set of PIDs,
 * invoke the LoggableItemAndFileManager callback and set SaveRequired (Remove sets it only for PID
 * and sensor items). Save writes only while that flag is set and clears it afterwards. The list is
 * re-sorted on each Add, so the file lists items in their sort order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WelmeBex.OBD2;
using WelmeBex.Utilities;
using WelmeBex.Utilities.Sensors;
using WelmeBex.Utilities.Utilities;
using WelmeBex.Utilities.Xml;
using Formatting = WelmeBex.Utilities.Utilities.Formatting;

namespace WelmeBex.Mobile
{
    internal partial class PidValuesConfiguration : IEnumerable<LoggableItem>
    {
        /// <summary>
        /// Written as the version attribute of the root node.
        /// </summary>
        private static readonly string FileVersion = "2.5";

        private readonly string applicationDataDirectory;
        private readonly List<LoggableItem> loggableItems;
        /// <summary>
        /// PIDs already in the list, used to detect an Add whose PID is already present.
        /// </summary>
        private readonly HashSet<PID> pids;

        private bool acc;

        internal PidValuesConfiguration(string applicationDataDirectory)
        {
            this.applicationDataDirectory = applicationDataDirectory;
            loggableItems = new List<LoggableItem>();
            pids = new HashSet<PID>();
        }

        /// <summary>
        /// The file name is derived from this type by FileProvider and placed in the data
        /// directory.
        /// </summary>
        private string Filepath => Path.Combine(applicationDataDirectory, FileProvider.ExtractFilenameFrom(GetType()));

        internal bool SaveRequired { get; set; }

        internal void Add(LoggableItem item)
        {
            loggableItems.Add(item);
            if (item is PIDLoggableItem pidItem)
            {
                // A repeated PID marks the newly added item as changed; the earlier item with that
                // PID keeps its own flag.
                if (pids.Contains(pidItem.PID))
                {
                    pidItem.PidItemChanged = true;
                    SaveRequired = true;
                }

                pids.Add(pidItem.PID);
            }

            LoggableItemAndFileManager.SendLoggableTypesToAchieveChangeTo?.Invoke();
            // Sorted with LoggableItem's default comparison after every add.
            loggableItems.Sort();
            SaveRequired = true;
        }

        internal void Remove(LoggableItem item)
        {
            loggableItems.Remove(item);
            if (item is PIDLoggableItem pidItem)
            {
                // The PID leaves the set, and any remaining items with the same PID have their
                // changed flag cleared.
                pids.Remove(pidItem.PID);
                foreach (var loggableItem in loggableItems)
                {
                    if (!(loggableItem is PIDLoggableItem pidLoggableItem))
                    {
                        continue;
                    }

                    if (pidLoggableItem.PID == pidItem.PID)
                    {
                        pidLoggableItem.PidItemChanged = false;
                    }
                }

                SaveRequired = true;
            }
            else if (item is SensorLoggableItem sensorLoggableItem)
            {
                SaveRequired = true;
            }

            // Runs for every removal. Items that are neither PID nor sensor items leave
            // SaveRequired unchanged.
            LoggableItemAndFileManager.SendLoggableTypesToAchieveChangeTo?.Invoke();
        }

        internal void RemoveAll()
        {
            pids.Clear();
            loggableItems.Clear();
            LoggableItemAndFileManager.SendLoggableTypesToAchieveChangeTo?.Invoke();
            SaveRequired = true;
        }

        internal void Save()
        {
            // Nothing is written unless a change has been recorded since the last save.
            if (SaveRequired == false)
            {
                return;
            }

            // FileMode.Create replaces any existing file, so each save rewrites the whole list.
            using (var fileStream = new FileStream(Filepath, FileMode.Create))
            {
                using (var xmlNodeWriter = new XmlNodeWriter(fileStream))
                {
                    xmlNodeWriter.WriteStartNode(GetType().Name);
                    xmlNodeWriter.WriteValue(XmlConstants.VERSION_ATTRIBUTE, FileVersion);
                    foreach (var item in loggableItems)
                    {
                        if (item is PIDLoggableItem pidItem)
                        {
                            xmlNodeWriter.WriteStartNode("PidItem");
                            {
                                xmlNodeWriter.WriteValue("PidItemChanged", pidItem.PidItemChanged);
                                xmlNodeWriter.WriteValue("Cycles", pidItem.SampleCount);
                                // Mode and PID are stored as padded hex text; Cycles holds the
                                // sample count.
                                xmlNodeWriter.WriteValue("Mode", Formatting.ToPaddedHex(pidItem.Mode));
                                xmlNodeWriter.WriteValue("PID", Formatting.ToPaddedHex(pidItem.PID));
                            }
                            xmlNodeWriter.WriteEndNode("PidItem");
                        }
                        else if (item is SensorLoggableItem sensorLoggableItem)
                        {
                            xmlNodeWriter.WriteStartNode("SensorItem");
                            {
                                xmlNodeWriter.WriteValue("Cycles", sensorLoggableItem.SampleCount);
                                xmlNodeWriter.WriteValue("Description", sensorLoggableItem.Sensor);
                                // The link status is written as the bool's text, True or False.
                                xmlNodeWriter.WriteValue("LinkStatus", sensorLoggableItem.AlreadyLinked.ToString());
                            }
                            xmlNodeWriter.WriteEndNode("SensorItem");
                        }
                    }

                    xmlNodeWriter.WriteEndNode(GetType().Name);
                }
            }

            // Cleared only after both streams have closed without error, so an exception leaves
            // the flag set and the next Save tries again.
            SaveRequired = false;
        }
    }
}
