using System.Globalization;
using System.Linq;
using CoreBluetooth;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.Resources;
using WelmeBex.Mobile.Applications.Diagnostics;
using WelmeBex.WebServices;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

#if PLUSID
using PlusID.iOS;
#endif

namespace WelmeBex.Mobile.Applications
{
    public class LoggingSetupView : BaseDialogViewController
    {
        private MultipleLoggableItemPushableElement loggedItemsElement;

        /// <summary>
        /// One row, Logged Items, that opens the list of the items to log.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            Title = "Logging Setup";
            loggedItemsElement = new MultipleLoggableItemPushableElement(this);
            Root = new RootElement(Title) { new Section() { loggedItemsElement } };
        }

        /// <summary>
        /// Back from the list of items, the items checked there are the ones logged.
        /// </summary>
        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
            loggedItemsElement.ApplyResults();
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
        }

        public override void ViewDidDisappear(bool animated)
        {
            base.ViewDidDisappear(animated);
        }
       
        void pushRoot(RootElement root)
        {
            if (root != null)
            {
                pushViewController(new BaseDialogViewController(root));
            }
        }

        void pushViewController(UIViewController viewController)
        {
            NavigationController.PushViewController(viewController, true);
        }

        private class MultipleLoggableItemPushableElement : CellStyledStringElement
        {
            private readonly LoggingSetupView view;
            private MultipleLoggableItemTableHelper tableHelper;

            /// <summary>
            /// The row of the logged items (<see cref="PIDs.LoggedItems"/>), with their number.
            /// </summary>
            public MultipleLoggableItemPushableElement(LoggingSetupView view)
            {
                this.view = view;
                Caption = "Logged Items";
                Value = PIDs.Instance.LoggedItems.Count().ToString(CultureInfo.CurrentCulture);
                Accessory = UITableViewCellAccessory.DisclosureIndicator;
                Tapped += HandleAccessoryTapped;
            }

            /// <summary>
            /// Once the list was opened: the items checked in it are logged, the others not, and the logged items
            /// are saved.
            /// </summary>
            public void ApplyResults()
            {
                if (tableHelper == null)
                    return;

                PidValuesConfiguration logged = PIDs.Instance.LoggedItems;
                tableHelper.ApplyResults(item =>
                {
                    if (findLogged(item) == null)
                        logged.Add(item);
                }, item =>
                {
                    LoggableItem loggedItem = findLogged(item);
                    if (loggedItem != null)
                        logged.Remove(loggedItem);
                });
                logged.Save();
                tableHelper = null;
                Value = logged.Count().ToString(CultureInfo.CurrentCulture);
                view.ReloadData();
            }

            /// <summary>
            /// Opens the list of the standard and enhanced PIDs, those logged checked.
            /// </summary>
            private void HandleAccessoryTapped()
            {
                tableHelper = new MultipleLoggableItemTableHelper(view.View.Bounds, item => findLogged(item) != null, view);
                RootElement root = new RootElement(Caption);
                root.Add(tableHelper.Sections);
                view.pushRoot(root);
            }

            /// <summary>
            /// The logged item of the same parameter as the item; null when it is not logged.
            /// </summary>
            private static LoggableItem findLogged(LoggableItem item)
            {
                PID pid = ((PIDLoggableItem)item).PID;
                return PIDs.Instance.LoggedItems.OfType<PIDLoggableItem>().FirstOrDefault(logged => logged.PID == pid);
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
            }

        }

        private class PushableElement : CellStyledStringElement
        {
            private void HandleAccessoryTapped()
            {
            }
        }
    }
}
