/*
 * Shares a file from a view controller through the system share sheet. On devices that are not a
 * Mac or simulator, the sheet also offers a "Save to Dropbox" activity that uploads the file in
 * the background and reports the result by toast. Share hops to the main thread and calls
 * ShowActivityViewController, which builds the sheet, anchors it on iPad, and may attach an
 * export-notice alert that runs after presentation.
 */
using System;
using System.Threading.Tasks;
using WelmeBex.Shared.Localization;
using UIKit;
using WelmeBex.Utilities;
using WelmeBex.Shared.Utilities;
using System.IO;
using WelmeBex.WebServices.Dtos;
using WelmeBex.Mobile.Applications.Purchasing;
using WelmeBex.WebServices;
using WelmeBex.Shared;
using WelmeBex.WebServices.Dtos.Common;
using WelmeBex.Mobile.Applications.Components;
using System.Collections.Generic;
using WelmeBex.WebServices.Dtos.FileStorage;
using Foundation;
using CoreFoundation;

namespace WelmeBex.Mobile.Applications
{
    static class FileShareHelper
    {
        public static void Share(UIViewController viewController, string fileToSharePath, UIView sourceViewForPopover = null, bool delayInvoke = false)
        {
            // Building and presenting the share sheet touches UIKit, so the whole call is
            // marshalled onto the main thread.
            viewController.InvokeOnMainThread(() => FileShareHelper.ShowActivityViewController(viewController, fileToSharePath, sourceViewForPopover, delayInvoke));
        }

        /// <summary>
        /// Uploads the file and reports success or failure by toast.
        /// </summary>
        static void ShareViaDropbox(string fileToSharePath)
        {
            // Reads the entire file into memory before the upload starts, so very large files cost
            // their full size in RAM.
            UploadFile uploadFile = new UploadFile(Path.GetFileName(fileToSharePath), File.ReadAllBytes(fileToSharePath));
            Globals.DropboxManager.UploadFileToDropboxWithoutAuthorization(uploadFile)
                .ContinueWith((uploadTask) =>
                {
                    // When the task faulted, reading Result would rethrow, so that path goes
                    // straight to the error toast.
                    if(uploadTask.Exception == null)
                    {
                        GenericResult<UploadFileToDropboxResponse> uploadResult = uploadTask.Result;
                        bool uploaded = false;

                        // uploaded becomes true only if this callback runs; if it does not,
                        // control falls through to the error toast below.
                        uploadResult.ProcessResultNoTrycatch(() =>
                        {
                            // The continuation does not run on the UI thread, so the toast is
                            // dispatched to the main queue.
                            DispatchQueue.MainQueue.DispatchAsync(() => AlertHelper.ShowToast(LanguageKeys.Data_Has_Been_Uploaded_To_Dropbox));
                            uploaded = true;
                        });

                        if(uploaded)
                            return;
                    }

                    DispatchQueue.MainQueue.DispatchAsync(() =>
                    {
                        AlertHelper.ShowToast(LanguageKeys.There_Was_An_Error_Uploading_Data_To_Dropbox);
                    });
                });
        }

        /// <summary>
        /// Builds the share sheet for one file URL, adds any extra activities plus the Dropbox
        /// activity, then presents it on the main thread.
        /// </summary>
        static void ShowActivityViewController(UIViewController viewController, string fileToSharePath, UIView sourceViewForPopover = null, bool delayInvoke = false, UIActivity[] extraActivities = null)
        {
            NSUrl itemToShare = NSUrl.FromFilename(fileToSharePath);
            NSObject[] itemsToShare = new NSObject[] { itemToShare };

            List<UIActivity> activities = new List<UIActivity>();
            if(extraActivities != null)
            {
                activities.AddRange(extraActivities);
            }

            // The Dropbox activity is left out when IsRunningOnMac is true, which covers both Mac
            // hardware and the simulator.
            if(!UIHelper.IsRunningOnMac)
            {
                // The activity holds a closure over the path, so choosing it uploads this same
                // file.
                var activity = new DropboxUIActivity(() => ShareViaDropbox(fileToSharePath));
                activities.Add(activity);
            }

            // The file is shared as an NSUrl, so receiving apps get the file itself.
            UIActivityViewController activityController = new UIActivityViewController(itemsToShare, activities.ToArray());
            
            //iPad:
            if((UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Pad) && (activityController.PopoverPresentationController != null))
            {
                // With no source view given, the popover anchors to the whole view of the
                // presenting controller.
                sourceViewForPopover = sourceViewForPopover ?? viewController.View;
                activityController.PopoverPresentationController.SourceView = sourceViewForPopover;
                activityController.PopoverPresentationController.SourceRect = sourceViewForPopover.Bounds;
            }

            Action completion = null;
            // The notice is attached only while ShowExportMessage is true, and its completion runs
            // after the share sheet has been presented.
            if(Preferences.ShowExportMessage.Value)
            {
                completion = () =>
                {
                    UIAlertController alertController = UIAlertController.Create("OBD Fusion", LanguageKeys.If_You_Are_Using_This_Data.Translate(), UIAlertControllerStyle.Alert);
                    // Either button releases the alert queue, so later alerts still show.
                    alertController.AddAction(UIAlertAction.Create("OK".Translate(), UIAlertActionStyle.Default, (obj) => UIAlertActionWrapper.NotifyAlertDismissed()));
                    // Choosing "do not show again" clears ShowExportMessage, so later shares
                    // present the sheet with no completion.
                    alertController.AddAction(UIAlertAction.Create(LanguageKeys.Do_Not_Show_Again.Translate(), UIAlertActionStyle.Cancel, (obj) => {
                        Preferences.ShowExportMessage.Value = false;
                        UIAlertActionWrapper.NotifyAlertDismissed();
                    }));
                    AlertHelper.PresentAlertController(alertController);
                };
            }

            if(delayInvoke)
            {
#pragma warning disable XCA0022 // Possible Deadlock (Task.RunSynchronously or Task.Wait or Task.Result)
                // Waits synchronously for 3000 ms on the calling thread before presenting.
                Task.Delay(3000).Wait();
#pragma warning restore XCA0022 // Possible Deadlock (Task.RunSynchronously or Task.Wait or Task.Result)
            }

            viewController.InvokeOnMainThread(() => 
            { 
                viewController.PresentViewController(activityController, true, completion);
            });
        }

        /// <summary>
        /// A custom share-sheet entry that runs the closure it was given.
        /// </summary>
        class DropboxUIActivity : UIActivity
        {
            Action actionToPerform;

            public DropboxUIActivity(Action actionToPerform)
            {
                this.actionToPerform = actionToPerform;
            }

            public override string Title
            {
                get { return "Save to Dropbox"; }
            }

            public override UIImage Image
            {
                // Returns no icon, so the share sheet shows the entry without an image.
                get { return null; }
            }

            public override bool CanPerform(NSObject[] activityItems)
            {
                // Always true, so the entry appears whatever items are being shared.
                return true;
            }

            public override void Perform()
            {
                // Starts the Dropbox upload and tells the share sheet the activity has finished;
                // the upload result is reported by toast, not to the share sheet.
                actionToPerform();
                this.Finished(true);
            }
        }
    }
}
