/*
 * Builds the sections from which the user picks one loggable item. They are a blank spacer, a
 * header for the selected item's category, the standard PIDs of that category, and every enhanced
 * PID from the scan tool's modules, each row a radio in its section's group. The sections go to a
 * root subview helper, which hooks each radio row so that choosing it pushes that item's settings
 * screen with a child helper of its own. When that screen closes holding an item other than the
 * one first selected, the child hands the item to its parent and the top-level controller is
 * dismissed. SelectedLoggableItem reads the result from the root helper.
 */
using System;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.Utilities;
using WelmeBex.Mobile.Applications.Screens.iPad;
using System.Collections.Generic;
using UIKit;
using WelmeBex.Mobile.Applications.Components;
using System.Linq;

namespace WelmeBex.Mobile.Applications
{
    public partial class LoggableItemTableHelper
    {
        /// <summary>
        /// A custom type of section that contains a ref to the SubviewTableHelper
        /// </summary>
        private class SubviewSection : Section
        {
            /// <summary>
            /// The helper the section was made with. Only the constructor sets it, so it stays
            /// fixed for the section's life.
            /// </summary>
            public LoggableItemSubviewTableHelper TableHelper { get; private set; }

            public SubviewSection(LoggableItemSubviewTableHelper tableHelper)
            {
                TableHelper = tableHelper;
            }
        }

        //- -----------------------------------------------------------------------------

        private class LoggableItemSubviewTableHelper
        {
            /// <summary>
            /// This is the caller's list itself, not a copy, so later changes to it show through
            /// Sections.
            /// </summary>
            private List<Section> sections;

            /// <summary>
            /// The item selected when the picker opened. It is passed unchanged to every child
            /// helper, so each level compares against the same starting item.
            /// </summary>
            private readonly LoggableItem originalSelectedItem;

            /// <summary>
            /// Null for the root helper. A child made by openSubview holds the helper that opened
            /// it, and hands its chosen item up through it.
            /// </summary>
            private LoggableItemSubviewTableHelper parentTableHelper;
            private UIViewController topLevelViewController;
            private LoggableItem selectedLoggableItem;

            public LoggableItem SelectedLoggableItem {
                get { return selectedLoggableItem; }
                private set { selectedLoggableItem = value; }
            }

            public LoggableItemSubviewTableHelper(List<Section> sections, LoggableItem selectedItem, UIViewController topLevelViewController, LoggableItemSubviewTableHelper parent = null)
            {
                if (sections == null) throw new ArgumentNullException(nameof(sections));
                this.parentTableHelper = parent;
                this.topLevelViewController = topLevelViewController;

                this.originalSelectedItem = selectedItem;
                this.selectedLoggableItem = selectedItem;

                this.sections = sections;

                // Only rows of type LoggableItemRadioElement get a Chosen handler; other elements
                // stay unhooked. Each iteration has its own row variable, so each handler opens
                // the row it was attached to.
                foreach (LoggableItemRadioElement row in sections.SelectMany(section => section.Elements).OfType<LoggableItemRadioElement>())
                    row.Chosen += dvc => openSubview(row, dvc);
            }

            /// <summary>
            /// The sections of the table.
            /// </summary>
            public List<Section> Sections {
                get { return sections; }
            }

            /// <summary>
            /// Opens the settings screen of the chosen row's item over the dialog, with a helper of its own whose item
            /// it is; as that screen closes, the item is handed up to this helper.
            /// </summary>
            private void openSubview(LoggableItemRadioElement row, DialogViewController dvc) {
                // The settings screen type is created by reflection with the row's item as its
                // only argument. It therefore needs a public constructor taking that item, or
                // Activator throws.
                var subview = (BaseDialogViewController)Activator.CreateInstance(row.SettingsViewType, row.LoggableItem);
                // The child gets the screen's own sections, the same original item and this helper
                // as its parent. Its constructor hooks any radio rows on that screen too, so
                // nested screens chain the same way.
                var subviewTableHelper = new LoggableItemSubviewTableHelper(subview.Root.ToList(), originalSelectedItem, topLevelViewController, this);
                // The child starts out holding the row's item. If that differs from the original,
                // closing the screen hands it up.
                subviewTableHelper.SelectedLoggableItem = row.LoggableItem;
                // The handler belongs to the child helper, so it runs with the child's state and
                // can unhook itself.
                subview.ViewClosing += subviewTableHelper.HandleSubviewDisappearing;
                dvc.NavigationController.PushViewController(subview, true);
            }

            /// <summary>
            /// Unhooks itself first, so it runs once per screen. When the child's item equals the
            /// original (object.Equals, so two nulls count as equal), nothing is handed up and the
            /// picker stays open. Otherwise the parent's item is replaced and the top-level
            /// controller is dismissed with animation.
            /// </summary>
            private void HandleSubviewDisappearing(object ss, ViewClosingEventArgs ee) {
                (ss as BaseDialogViewController).ViewClosing -= HandleSubviewDisappearing;

                //user has selected new item (since changed from the original which was selected).
                if (!object.Equals(SelectedLoggableItem, originalSelectedItem)) {
                    parentTableHelper.SelectedLoggableItem = SelectedLoggableItem;
                    topLevelViewController.DismissViewController(true, null);
                }
            }
        }

        //- -----------------------------------------------------------------------------

        /// <summary>
        /// A custom type of section that has group and group index fields.
        /// This is pretty hacky--it assumes sections aren't re-ordered.
        /// </summary>
        private class VersionAwareSectionWithGroup : VersionAwareSection
        {
            /// <summary>
            /// One radio group shared by every row of the section, starting at index 0. The indexer
            /// moves its selection to any row added already selected.
            /// </summary>
            public RadioGroup Group { get; } = new RadioGroup(0);

            /// <summary>
            /// Rows by key. Setting the same key twice replaces the earlier row in place instead of
            /// adding a second row.
            /// </summary>
            private readonly Dictionary<string, LoggableItemRadioElement> rows = new Dictionary<string, LoggableItemRadioElement>();

            /// <summary>
            /// The row of the key: setting it adds the row, or puts it in the place of the row set before under that
            /// key; a row chosen at first becomes the group's choice.
            /// </summary>
            public LoggableItemRadioElement this[string key] {
                set {
                    LoggableItemRadioElement previous;
                    if (rows.TryGetValue(key, out previous)) {
                        // Replacing keeps the old row's position. Parent is set by hand because
                        // writing into Elements directly does not go through Add.
                        Elements[Elements.IndexOf(previous)] = value;
                        value.Parent = this;
                    } else {
                        Add(value);
                    }
                    rows[key] = value;
                    // The group takes the row's index within the section; if several selected rows
                    // are set, the last one wins. For example, a selected row that lands as the
                    // third element sets Selected to 2.
                    if (value.Selected)
                        Group.Selected = Elements.IndexOf(value);
                }
            }
        }
        private class VersionAwareSectionWithGroupAndGrouping : VersionAwareSectionWithGroup
        {
            public string GroupingName { get; private set; }
        }

        /// <summary>
        /// Reads the root helper's item, which a closing settings screen may replace. Until then it
        /// is the item passed to the constructor.
        /// </summary>
        public LoggableItem SelectedLoggableItem {
            get { return subviewHelper.SelectedLoggableItem; }
        }

        private LoggableItemSubviewTableHelper subviewHelper; 

        public LoggableItemTableHelper(LoggableItem selectedItem, UIViewController topLevelViewController) {
            create(selectedItem, topLevelViewController);
        }

        private void create(LoggableItem selectedItem, UIViewController topLevelViewController) {

            var sections = new List<Section>();

            var currentCategorySection = new VersionAwareSection(LoggableItem.GetLoggableItemCategory(selectedItem));

            var pidsItemsSection = new VersionAwareSectionWithGroup();

            var enhancedPIDsItemsSection = new VersionAwareSectionWithGroupAndGrouping();

            //add items for the selected category
            foreach (var pid in LoggableItem.GetLoggableItemsForSelectedCategoryForSAEStandard(LoggableItem.GetLoggableItemCategory(selectedItem)))
            {
                // Rows are keyed by PID name, so a later PID with the same name replaces the
                // earlier row. A row starts selected when its PID equals the selected item's PID;
                // a null selectedItem compares as null and selects none.
                pidsItemsSection[pid.Name] = new LoggableItemRadioElement(pid.Description, pidsItemsSection.Group, typeof(PIDSettingsUIViewController)) {
                    DataContext = pid,
                    AccessoryType = UITableViewCellAccessory.DisclosureIndicator,
                    Selected = object.Equals(pid, selectedItem?.PID),
                };
            }

            // Runs after the loop, once every row of the section is in.
            pidsItemsSection.MarkVersionWithItemCount();

            // Enhanced PIDs from every module and category share one section, one radio group and
            // one set of name keys. A name repeated anywhere replaces the earlier row.
            foreach (var module in Settings.Instance.ScanTool.EnhancedPIDModules) {
                foreach (var category in module.Categories) {
                    foreach (var pid in category.PIDs) {
                        enhancedPIDsItemsSection[pid.Name] = new LoggableItemRadioElement(pid.Description, enhancedPIDsItemsSection.Group, typeof(PIDSettingsUIViewController)) {
                            DataContext = pid,
                            AccessoryType = UITableViewCellAccessory.DisclosureIndicator,
                            Selected = object.Equals(pid, selectedItem?.PID),
                        };
                    }
                }
            }

            enhancedPIDsItemsSection.MarkVersionWithItemCount();

            // The order of sections is a blank-titled spacer, then the category header, the
            // standard PIDs and the enhanced PIDs.
            sections.Add(new Section(" "));
            sections.Add(currentCategorySection);
            sections.Add(pidsItemsSection);
            sections.Add(enhancedPIDsItemsSection);

            // The root helper has no parent; it hooks every radio row in these four sections.
            subviewHelper = new LoggableItemSubviewTableHelper(sections, selectedItem, topLevelViewController);
        }
    }
}
