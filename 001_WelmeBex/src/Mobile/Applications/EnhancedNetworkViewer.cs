/*
 * Shows an empty grouped table titled "Network Viewer", with a Cancel button in the navigation bar
 * that pops the view.
 */
using UIKit;
using MonoTouch.Dialog;
using WelmeBex.OBD2.Enhanced;

namespace WelmeBex.Mobile.Applications
{
    public class EnhancedNetworkViewer : BaseDialogViewController
    {
        /// <summary>
        /// Style is set before Root, so the new root is shown in a grouped table.
        /// </summary>
        void CreateRoot()
        {
            Title = "Network Viewer";

            Style = UITableViewStyle.Grouped;
            Root = new RootElement(Title)
            {

            };
        }

        /// <summary>
        /// The Cancel button is added before CreateRoot. Its tap pops this view and then gives it
        /// an empty "Select Customer" root.
        /// </summary>
        public override void ViewDidLoad ()
        {
            base.ViewDidLoad();

            UIBarButtonItem cancelButtonItem = new UIBarButtonItem("Cancel", UIBarButtonItemStyle.Plain, delegate {
                NavigationController.PopViewController(true);
                this.Root = new RootElement("Select Customer");
            });
            cancelButtonItem.Style = UIBarButtonItemStyle.Done;

            NavigationItem.SetRightBarButtonItem(cancelButtonItem, false);

            CreateRoot();
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void ViewDidDisappear(bool animated)
        {
            base.ViewDidDisappear(animated);
        }

        /// <summary>
        /// Element that carries an EnhancedModule; the private setter means only the element itself
        /// can assign Module.
        /// </summary>
        class EnhancedModuleElement : CellStyledStringElement
        {
            public EnhancedModule Module
            {
                get;
                private set;
            }

            void HandleTapped()
            {
                
            }
        }
    }
}
