using System;
using Foundation;
using UIKit;
using WelmeBex.Shared;
using WelmeBex.Mobile.Applications.Purchasing;
using WelmeBex.Shared.Localization;
using CoreFoundation;
using CoreGraphics;
using BigTed;

namespace WelmeBex.Mobile.Applications
{
    public static partial class AlertHelper
    {
        static bool startupDialogsShown;
        static bool rateMeDialogShown;

        public static void ShowStartupDialogs(UIViewController controller)
        {
        }

        public static void ShowSimpleAlert(string title, string message, string buttonText)
        {
            UIAlertController okAlertController = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
            okAlertController.AddAction(UIAlertAction.Create(buttonText, UIAlertActionStyle.Default, null));
            okAlertController.PreferredAction = okAlertController.Actions[0];

            DispatchQueue.MainQueue.DispatchAsync(() =>
            {
                PresentAlertController(okAlertController);
            });
        }

        public static void ShowSimpleAlert(string message, string cancelButtonText)
        {
            InvokeOnMainThread(() =>
            {
                UIAlertController okCancelAlertController = UIAlertController.Create("", message, UIAlertControllerStyle.Alert);
                okCancelAlertController.AddAction(UIAlertAction.Create(cancelButtonText, UIAlertActionStyle.Cancel, null));
                PresentAlertController(okCancelAlertController);
            });
        }

        public static void ShowOkDialog(string title, string message, Action okClicked = null)
        {
            InvokeOnMainThread(() =>
            {
                UIAlertController okAlertController = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
                okAlertController.AddAction(UIAlertAction.Create("OK", UIAlertActionStyle.Default, (c) => { okClicked?.Invoke(); }));
                okAlertController.PreferredAction = okAlertController.Actions[0];
                PresentAlertController(okAlertController);
            });
        }

        public static void ShowYesNoDialog(string title, string message, Action onYesClicked, Action onNoClicked)
        {
            InvokeOnMainThread(() =>
            {
                UIAlertController yesNoAlertController = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
                yesNoAlertController.AddAction(UIAlertAction.Create("Yes", UIAlertActionStyle.Default, (c) => { onYesClicked(); }));
                yesNoAlertController.AddAction(UIAlertAction.Create("No", UIAlertActionStyle.Cancel, (c) => { onNoClicked(); }));
                PresentAlertController(yesNoAlertController);
            });
        }

        public static void ShowOKCancelDialogWithTextInput(string title, string message, string initialInputText, Action<string> onOKButtonClicked)
        {
            ShowTwoButtonDialogWithTextInput(title, message, "OK", "Cancel", initialInputText, onOKButtonClicked, null);
        }

        public static void ShowTwoButtonDialogWithTextInput(string title, string message, string positiveButtonText, string negativeButtonText, string initialInputText, Action<string> onPositiveButtonClicked, Action onNegativeButtonClicked = null)
        {
            InvokeOnMainThread(() =>
            {
                UIAlertController alertController = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
                alertController.AddAction(UIAlertAction.Create(positiveButtonText, UIAlertActionStyle.Default, (c) => { onPositiveButtonClicked(alertController.TextFields[0].Text); }));
                alertController.AddAction(UIAlertAction.Create(negativeButtonText, UIAlertActionStyle.Cancel, (c) => { onNegativeButtonClicked?.Invoke(); }));
                alertController.AddTextField((textField) =>
                {
                    textField.Text = initialInputText;
                });

                PresentAlertController(alertController);
            });
        }

        /// <summary>
        /// Shows the message over the screen for three seconds.
        /// </summary>
        public static void ShowToast(string message)
        {
            BTProgressHUD.ShowToast(message, timeoutMs: 3000);
        }

        public static void ShowErrorToast(string message)
        {
#if DEBUG
            ShowToast("** DEBUG BUILD === ERROR **\n" + message + "\nPlease report entire screenshot to developers if possible.  Your app may need to be restarted.");
#else
            ShowToast(message);
#endif
        }

        public static void PresentAlertController(UIAlertController alertView)
        {
            bool queueWasEmpty = UIAlertControllerQueue.IsQueueEmpty;
            UIAlertControllerQueue.EnqueueAlert(alertView);
            if (queueWasEmpty == false)
                return;

            UIWindow keyWindow = null;

            foreach (UIWindow w in UIApplication.SharedApplication.Windows)
            {
                if ((w.WindowLevel == UIWindowLevel.Normal) && (w.RootViewController != null))
                {
                    keyWindow = w;
                    break;
                }
            }

            if (keyWindow == null)
            {
                UIAlertControllerQueue.DismissAlert(alertView);
                return;
            }

            UIViewController vc = keyWindow.RootViewController;
            while (vc.PresentedViewController != null)
            {
                vc = vc.PresentedViewController;
            }

            vc.PresentViewController(alertView, true, null);
        }

        public static void DismissAlertController(UIAlertController alertView)
        {
            UIAlertControllerQueue.DismissAlert(alertView);

            foreach (UIWindow w in UIApplication.SharedApplication.Windows)
            {
                if ((w.WindowLevel == UIWindowLevel.Normal) && (w.RootViewController != null))
                {
                    UIViewController vc = w.RootViewController;
                    while (vc.PresentedViewController != null)
                    {
                        if (vc.PresentedViewController is UIAlertController)
                        {
                            vc.DismissViewController();
                            return;
                        }
                        else
                        {
                            vc = vc.PresentedViewController;
                        }
                    }
                }
            }
        }

        public static void DismissViewController(this UIViewController viewController)
        {
            InvokeOnMainThread(() =>
            {

                if (viewController == null)
                    return;

                UIViewController presentedVC = viewController.PresentedViewController;
                if (presentedVC != null)
                {
                    DismissViewController(presentedVC);
                    return;
                }

                UIAlertController alertController = viewController as UIAlertController;


                try
                {
                    if (viewController.IsBeingDismissed)
                        return;

                    viewController.DismissViewController(true, null);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Unable to dismiss alert because: " + ex.Message);
                    if (alertController != null)
                        UIAlertControllerQueue.DismissAlert(alertController);
                }
            });
        }

        public static void DismissViewController(this UIViewController viewController, Action completionHandler)
        {
            viewController.DismissViewController(true, completionHandler);
        }

        static void AskUserIfTheyLikeThisApp()
        {
            UIAlertController alertController = UIAlertController.Create("Do You Like OBD Fusion?", "", UIAlertControllerStyle.Alert);
            alertController.AddAction(UIAlertAction.Create("Yes", UIAlertActionStyle.Default, (action) => {
                HandleUserDoesLikeThisApp();
                UIAlertActionWrapper.NotifyAlertDismissed();
                SetLastRatingPromptDate();
            }));
            alertController.AddAction(UIAlertAction.Create("No", UIAlertActionStyle.Default, (action) => {
                HandleUserDoesntLikeThisApp();
                UIAlertActionWrapper.NotifyAlertDismissed();
                SetLastRatingPromptDate();
            }));
            alertController.AddAction(UIAlertAction.Create("Maybe Later", UIAlertActionStyle.Default, (action) => { UIAlertActionWrapper.NotifyAlertDismissed(); }));
            PresentAlertController(alertController);
        }

        static void HandleUserDoesLikeThisApp()
        {
            ShowOkDialog("Thank you!", "Would you please take a moment to provide a rating?", () => {
                StoreReview.RequestReview();
            });
        }

        static void HandleUserDoesntLikeThisApp()
        {
            ShowOkDialog("Thank you for your feedback", "Please use the next dialog (if available) to send some feedback on OBD Fusion so that we can improve the application!", () => {
                OpenEmailFeedbackClient();
            });
        }

        internal static void OpenEmailFeedbackClient()
        {
            DeviceInformationHelper.OpenEmailFeedback(Globals.CurrentController, Preferences.DebugEnabled.Value);
        }

        static void ShowRateMeDialog()
        {
            AskUserIfTheyLikeThisApp();
        }

        internal static void SetLastRatingPromptDate()
        {
            StoredPreferences.LastRatingPrompt.Value = DateTime.Now;
        }

        public static void ShowAnonymousStatisticsOptOutDialog()
        {
            string dataWeCollect = WelmeBex.Analytics.AnalyticManagementSingleton.Instance.GetRichTextHtml().SingleColumnResize();

            AttributedAlertController vc = AttributedAlertController.Create(
                "OBD Fusion Anonymous Data".Translate(), string.Empty);

            vc.StackView.AddArrangedSubview(
                vc.AddButton(LanguageKeys.OK.Translate(), OnAnalyticsOkClicked));

            vc.StackView.AddArrangedSubview(
                vc.AddButton(LanguageKeys.Opt_Out.Translate(), OnAnalyticsOptOutClicked));

#if DEBUG
            if (string.IsNullOrEmpty(dataWeCollect) == false)
            {
                var debugButton = vc.AddButton(LanguageKeys.Show_Debug_Log.Translate(), delegate
                {
                    RichTextSelectableController webView = new RichTextSelectableController(
                        dataWeCollect, LanguageKeys.OBD_Fusion_Anonymous_Statistics.Translate(), nameof(WelmeBex.Analytics.AnalyticManagementSingleton), nameof(ShowAnonymousStatisticsOptOutDialog));

                    vc.DismissViewController(delegate
                    {
                        vc.PresentViewController(webView, true, null);
                    });
                });

                vc.StackView.AddArrangedSubview(debugButton);
            }
#endif
            vc.StackView.AddArrangedSubview(vc.AddButton(LanguageKeys.Other_Information.Translate(), OnAnalyticsDataClicked));

            vc.StackView.AddArrangedSubview(
                vc.AddButton(LanguageKeys.ReportBugOrRequestEnhancement.Translate(), OnReportBugClicked));

            InvokeOnMainThread(() => Globals.CurrentController.PresentViewController(vc, animated: true, completionHandler: null));
        }

        public static void OpenApplicationUrl()
        {
            DeviceInformationHelper.OpenApplicationStoreLink(Globals.CurrentController);
        }
    }
}
