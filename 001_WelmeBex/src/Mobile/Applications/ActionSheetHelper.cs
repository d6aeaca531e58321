/*
 * Builds an action-sheet UIAlertController with one cancel button and hands back, through the out
 * parameter, an ActionSheetButtonsCollection made on the same alert. When the alert has a popover
 * controller, the alert is anchored at the centre of sourceView. The caller presents the returned
 * alert.
 */
using System;
using System.Reflection;

using CoreGraphics;

using UIKit;

#region Obfuscation

    [assembly:ObfuscateAssembly (false)]

#endregion

namespace WelmeBex.Mobile.Applications {
     public static class ActionSheetHelper {
        public static UIAlertController Create (string title, string message, string cancelButtonTitle, UIView sourceView, out ActionSheetButtonsCollection buttonsCollection, Action cancelAction = null) {
            UIAlertController alert = UIAlertController.Create (title, message, UIAlertControllerStyle.ActionSheet);
            buttonsCollection = new ActionSheetButtonsCollection (alert);

            UIPopoverPresentationController alertPresentationController = alert.PopoverPresentationController;
            if (alertPresentationController != null) {
                alertPresentationController.SourceView = sourceView;
                // A zero-size rect at the view's centre: a 320x200 frame gives the point (160,
                // 100). sourceView must not be null on this path.
                alertPresentationController.SourceRect = new CGRect (sourceView.Frame.Width / 2, sourceView.Frame.Height / 2, 0, 0);
                alertPresentationController.PermittedArrowDirections = UIPopoverArrowDirection.Up;
            }

            {
                alert.AddAction(UIAlertAction.Create(cancelButtonTitle, UIAlertActionStyle.Cancel, new Action<UIAlertAction>((UIAlertAction a) => {
                    // With no cancelAction, tapping cancel only dismisses the sheet.
                    if (cancelAction != null) {
                        cancelAction();
                        return;
                    }
                })));
                return alert;
            }
        }
    }
}
