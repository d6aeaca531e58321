/*
 * Builds the sections for picking any number of loggable items. They are an SAE header, one
 * section of radio rows per standard PID category, an enhanced header, and one section per
 * category of each enhanced module. Each row starts selected as the isItemSelected callback says,
 * and SelectAll and SelectNone set every row at once. ApplyResults walks the rows and calls
 * addItem or removeItem for each item they stand for. The outer class only forwards these calls to
 * the helper that owns the sections.
 */
using System;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.OBD2;
using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Utilities;
using System.Collections.Generic;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public partial class MultipleLoggableItemTableHelper
    {
        /// <summary>
        /// A custom type of section that contains a ref to the SubviewTableHelper
        /// </summary>
        private class SubviewSection : Section
        {
            public MultipleLoggableItemSubviewTableHelper TableHelper { get; private set; }

            public SubviewSection(MultipleLoggableItemSubviewTableHelper tableHelper)
            {
                if (tableHelper == null) throw new ArgumentNullException(nameof(tableHelper));

                TableHelper = tableHelper;
            }
        }

        //- -----------------------------------------------------------------------------

        private class MultipleLoggableItemSubviewTableHelper
        {
            private List<Section> sections;

            private UIViewController topLevelViewController;

            public MultipleLoggableItemSubviewTableHelper(List<Section> sections, UIViewController topLevelViewController)
            {
                if (sections == null) throw new ArgumentNullException(nameof(sections));
                this.topLevelViewController = topLevelViewController;

                this.sections = sections;
            }

            /// <summary>
            /// The sections of the table.
            /// </summary>
            public List<Section> Sections
            {
                get { return sections; }
            }

            /// <summary>
            /// Each row standing for an item gets one call: addItem when selected, removeItem when
            /// not. Non-radio elements and radios whose data context is not a LoggableItem are
            /// skipped. An item shown in several sections gets one call per row in section order,
            /// so the last row's state is the last call made.
            /// </summary>
            public void ApplyResults(Action<LoggableItem> addItem, Action<LoggableItem> removeItem)
            {
                foreach (var section in sections)
                {
                    foreach (var e in section.Elements)
                    {
                        var radio = e as DataContextRadio;

                        //skip elements that don't represent an item
                        var representedItem = radio?.DataContext as LoggableItem;
                        if (representedItem == null) continue;

                        if (radio.Selected)
                            addItem(representedItem);
                        else
                            removeItem(representedItem);
                    }
                }
            }

            /// <summary>
            /// Selects every DataContextRadio, including any whose data context is not a
            /// LoggableItem. Other elements are left as they are.
            /// </summary>
            public void SelectAll() {
                foreach (var section in sections)
                {
                    foreach (var e in section.Elements)
                    {
                        var radio = e as DataContextRadio;
                        if (radio != null) radio.Selected = true;
                    }
                }
            }

            public void SelectNone() {
                foreach (var section in sections)
                {
                    foreach (var e in section.Elements)
                    {
                        var radio = e as DataContextRadio;
                        if (radio != null) radio.Selected = false;
                    }
                }
            }
        }

        //- -----------------------------------------------------------------------------

        /// <summary>
        /// A custom type of section that has group and group index fields.
        /// This is pretty hacky--it assumes sections aren't re-ordered.
        /// </summary>
        private class VersionAwareSectionWithGrouping : VersionAwareSection
        {
            public string GroupingName { get; private set; }
        }

        //- -----------------------------------------------------------------------------

        [Flags]
        public enum Options
        {
            /// <summary>
            /// Bit flags that combine; for example, HideSensors together with ShowAllSAEPids gives
            /// 3.
            /// </summary>
            Default = 0x00,
            HideSensors = 1 << 0,
            ShowAllSAEPids = 1 << 1,
        }

        MultipleLoggableItemSubviewTableHelper subviewHelper;
        private readonly Options options;

        public MultipleLoggableItemTableHelper(CGRect frame, Func<LoggableItem, bool> isItemSelected, UIViewController topLevelViewController, Options options = Options.Default)
        {
            this.options = options;
            create(frame, isItemSelected, topLevelViewController); 
        }

        private void create(CGRect frame, Func<LoggableItem, bool> isItemSelected, UIViewController topLevelViewController)
        {

            var sections = new List<Section>();

            const string standardSAEName = "SAE";

            // A header section captioned SAE. It is added before the standard PID sections and
            // gets no rows of its own.
            var pidsItemsSection = new VersionAwareSectionWithGrouping();
            pidsItemsSection.Caption = standardSAEName;
            sections.Add(pidsItemsSection);

            //add items for the SAE PIDs
            foreach (var cat in LoggableItem.OrderedPIDs)
            {
                // With ShowAllSAEPids, every category section lists all PIDs instead of only its
                // own. For example, with three categories each PID shows three times.
                var pids = this.options.HasFlag(Options.ShowAllSAEPids) ? LoggableItem.AllPIDs : cat.Value;

                // The Cylinders category is titled Sensors unless HideSensors is set; every other
                // category uses its display name.
                var pidsSection = new Section<DataContextRadio>(cat.Key != PID.Category.Cylinders || this.options.HasFlag(Options.HideSensors) ? cat.Key.GetDisplayName() : "Sensors");
                foreach (var pid in pids) {
                    var e = new DataContextRadio(pid) {
                        Value = pid.Description,
                        Selected = isItemSelected(pid),
                    };
                    pidsSection.Add(e);
                }

                sections.Add(pidsSection);
            }

            // Called once all the standard category sections are built.
            pidsItemsSection.MarkVersionWithItemCount();

            // Header for the enhanced PIDs. It has no caption set and no rows of its own.
            var enhancedPIDsItemsSection = new VersionAwareSectionWithGrouping();
            sections.Add(enhancedPIDsItemsSection);

            foreach (var module in Settings.Instance.ScanTool.EnhancedPIDModules)
            {
                foreach (var category in module.Categories)
                {
                    // One section per enhanced category, titled with the category name plus "
                    // PIDs"; for example, a category Engine gives "Engine PIDs".
                    var section = new Section<DataContextRadio>(category.Name + " PIDs");
                    foreach (var pid in category.PIDs) {
                        var radio = new DataContextRadio(pid) {
                            Value = pid.Description,
                            Selected = isItemSelected.Invoke(pid),
                        };
                        section.Add(radio);
                    }
                    sections.Add(section);

                }
            }

            enhancedPIDsItemsSection.MarkVersionWithItemCount();

            // The helper takes the whole list, header sections included.
            subviewHelper = new MultipleLoggableItemSubviewTableHelper(sections, topLevelViewController);
        }

        /// <summary>
        /// The sections of the table: the SAE header, a section per category of standard PIDs, the enhanced header
        /// and a section per category of enhanced PIDs.
        /// </summary>
        public List<Section> Sections
        {
            get { return subviewHelper.Sections; }
        }

        public void ApplyResults(Action<LoggableItem> addItem, Action<LoggableItem> removeItem)
        {
            subviewHelper.ApplyResults(addItem, removeItem);
        }

        public void SelectAll() {
            subviewHelper.SelectAll();
        }

        public void SelectNone() {
            subviewHelper.SelectNone();
        }
    }
}
