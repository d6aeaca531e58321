/*
 * A navigation controller that presents itself modally from the key window's root view controller,
 * using the style passed to Present.
 */
using System;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    public class ModalUINavigationController : UINavigationController
    {
        private UIViewController rootController;
        private UIBarButtonItem doneButton;

        public ModalUINavigationController(UIViewController rootViewController) : base(rootViewController)
        {
            rootController = rootViewController;
        }

        /// <summary>
        /// Any style other than FormSheet is applied as given; FormSheet also sets a 600-by-600
        /// preferred content size. The key window needs a root controller, because the presentation
        /// goes through it.
        /// </summary>
        public void Present(UIModalPresentationStyle style)
        {
            if (style != UIModalPresentationStyle.FormSheet)
            {
                ModalPresentationStyle = style;
            }
            else
            {
                ModalPresentationStyle = UIModalPresentationStyle.FormSheet;
                PreferredContentSize = new CoreGraphics.CGSize(600, 600);
            }

            // Assigning modal presentation style must come before presenting the controller.
            UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(this, true, null);
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
        }

        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Asks the root controller to dismiss; UIKit forwards this to the presenting
            // controller, which closes the modal.
            rootController.DismissViewController(true, null);
        }
    }
}
