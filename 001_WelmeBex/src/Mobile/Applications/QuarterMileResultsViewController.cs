/*
 * Presents the results of a quarter-mile run full screen: a background image, a rounded scroll
 * view holding a QuarterMileResultsView, a close button and a Share button. The results view is
 * created in ViewDidLoad, dropped in ViewWillDisappear and rebuilt in ViewWillAppear; its size is
 * recomputed there and in ViewWillLayoutSubviews. Sharing exports device files and then opens an
 * email dialog with a zip of the results. It reuses the existing export when the shown results are
 * the latest ones, and otherwise supplies an action that rebuilds the zip.
 */
using System;
using System.IO;

using Foundation;
using UIKit;
using CoreGraphics;

using WelmeBex.Mobile.Applications.Components;
using WelmeBex.Resources;
using WelmeBex.Utilities;

using MessageUI;

namespace WelmeBex.Mobile.Applications
{
    public partial class QuarterMileResultsViewController : UIViewController
    {
        /// <summary>
        /// 0.125 screen inches in points. It is the close button's width and height and the share
        /// button's height.
        /// </summary>
        private static readonly float CloseButtonSize;

        private QuarterMileResultsView mainView;

        private UIScrollView scrollView;

        private UIImageView backgroundImage;

        private UIButton closeButton;
        private UIButton menuButton;

        /// <summary>
        /// Both come from the constructor. buttonHeight is divided by the screen scale for layout,
        /// and gridViewRowHeight is handed to each results view.
        /// </summary>
        private float buttonHeight;
        private float gridViewRowHeight;

        public QuarterMileResultsViewController(float buttonHeight, float gridViewRowHeight)
            : base()
        {
            this.buttonHeight = buttonHeight;
            this.gridViewRowHeight = gridViewRowHeight;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            View.BackgroundColor = Colors.MainBackground;

            // Scaled with an empty target size and added first, so every later subview sits above
            // it.
            backgroundImage = new UIImageView(UIHelper.ScaleImage(UIImage.FromBundle(Images.BackgroundImageName), CGSize.Empty));
            View.AddSubview(backgroundImage);

            scrollView = new UIScrollView();
            Add(scrollView);

            mainView = new QuarterMileResultsView();
            // Set before layout, because the results view frames its rows from this height.
            mainView.gridViewRowHeight = gridViewRowHeight;
            
            scrollView.Add(mainView);

            scrollView.BackgroundColor = Colors.MainBackground;
            scrollView.Layer.CornerRadius = 10;

            // prevent the covering of the scroll bar by moving the scroll bar to the left 3 px
            scrollView.ScrollIndicatorInsets = new UIEdgeInsets(scrollView.ScrollIndicatorInsets.Top, 0,
                scrollView.ScrollIndicatorInsets.Bottom, 3);

            closeButton = new UIButton(UIButtonType.System);
            closeButton.BackgroundColor = Colors.OrangeBackground;
            closeButton.TintColor = Colors.White;
            // No title is set on the close button, so its accessibility label supplies the spoken
            // name.
            closeButton.AccessibilityLabel = Strings.StringKeys.CloseLabel.LocalizedValue();
            closeButton.Layer.BorderColor = Colors.Border.CGColor;
            closeButton.Layer.BorderWidth = 1;
            closeButton.Layer.CornerRadius = 3;
            closeButton.ClipsToBounds = true;
            closeButton.TouchUpInside += CloseButton_TouchUpInside;

            View.AddSubview(closeButton);

            menuButton = new UIButton(UIButtonType.RoundedRect);
            menuButton.BackgroundColor = Colors.OrangeBackground;
            menuButton.SetTitle("Share", UIControlState.Normal);
            menuButton.Layer.BorderColor = Colors.Border.CGColor;
            menuButton.Layer.BorderWidth = 1;
            menuButton.Layer.CornerRadius = 5;
            menuButton.ClipsToBounds = true;
            menuButton.TouchUpInside += MenuButton_TouchUpInside;

            View.AddSubview(menuButton);
        }

        /// <summary>
        /// Restores what ViewWillDisappear removed: a new results view if the old one was dropped,
        /// and the scroll view above the background image if it was detached. Then it sizes both.
        /// </summary>
        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);

            if (mainView == null)
            {
                mainView = new QuarterMileResultsView();
                mainView.gridViewRowHeight = gridViewRowHeight;
                scrollView.Add(mainView);
            }

            if (scrollView.Superview == null)
            {
                View.InsertSubviewAbove(scrollView, backgroundImage);
            }

            // The height leaves room for four paddings and one button in points: 568 - 40 - 44 =
            // 484 with SidePadding 10 and a buttonHeight of 88 at scale 2.
            var height = View.Bounds.Height - (MainView.SidePadding * 4) - buttonHeight / UIHelper.ScreenScale;
            var width = View.Bounds.Width;

            scrollView.Frame = View.Bounds;

            mainView.Frame = new CGRect(View.Bounds.Location, new CGSize(width, height));
            // The content size matches the results view's frame.
            scrollView.ContentSize = mainView.Frame.Size;
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);

            // Detached here and inserted again in ViewWillAppear.
            scrollView.RemoveFromSuperview();

            // The results view is dropped on disappear; it is created again in ViewWillAppear.
            mainView.RemoveFromSuperview();
            // Null until the next ViewWillAppear, which is why ViewWillLayoutSubviews checks it.
            mainView = null;
        }

        public override void ViewWillLayoutSubviews()
        {
            base.ViewWillLayoutSubviews();

            // The background, scroll view and results view follow the current bounds on every
            // layout pass.
            backgroundImage.Frame = new CGRect(0, 0, View.Bounds.Width, View.Bounds.Height);

            scrollView.Frame = View.Bounds;

            var height = View.Bounds.Height - (MainView.SidePadding * 4) - buttonHeight / UIHelper.ScreenScale;
            var width = View.Bounds.Width;

            if (mainView != null)
            {
                mainView.Frame = new CGRect(View.Bounds.Location, new CGSize(width, height));
                scrollView.ContentSize = mainView.Frame.Size;
            }

            // The close button is centred horizontally, one SidePadding (8 × padding / 8) above
            // the bottom edge. On a 320 × 568 view with a size of 20 and a padding of 10, its
            // origin is (150, 538).
            closeButton.Frame = new CGRect((View.Bounds.Width / 2) - (CloseButtonSize / 2),
                View.Bounds.Height - (8 * MainView.SidePadding / 8) - CloseButtonSize, CloseButtonSize,
                CloseButtonSize);

            // The share button spans the middle half. Its y is four thirds of a padding plus its
            // height above the bottom, which puts it about 3.3 points above the close button's y
            // when the padding is 10.
            menuButton.Frame = new CGRect(View.Bounds.Width / 4, View.Bounds.Height - (4 * MainView.SidePadding / 3) - CloseButtonSize,
                View.Bounds.Width / 2, CloseButtonSize);
        }

        /// <summary>
        /// Exports and shares the results the view holds; does nothing when there are none.
        /// </summary>
        private void shareQuarterMileResults()
        {
            var results = mainView.LastQuarterMileResults;
            if (results == null)
            {
                return;
            }

            // The callback receives the device files. It logs first, then picks one of two
            // dialogs.
            DeviceFileManager.Instance.SerializeExportZipClearAndNotifyUser((devicefiles, file) =>
            {
                Settings.AppSettings.PerformanceResultsEvents.Log((int)ApplicationDataEventType.CreateFile, ResultsHistoryManager.PerformanceResultsFileName);

                Global.LogHandler.Log(LogLevels.INFORMATION, Strings.StringKeys.QuarterMileResultsLogResultsExported);

                // The shown results are the latest stored ones, so the zip at the export path is
                // attached as it is.
                if (results.Equals(devicefiles.PerformanceResults.LatestPerformanceResult))
                {
                    var messageText = Strings.StringKeys.PerformanceResultsEmailSubject.LocalizedValue();

                    var dateCompleted = results.DateCompleted;

                    var dialog = new EmailShareDialog(this);

                    // "{0:D}" formats the completion date with the current culture's long date
                    // pattern.
                    dialog.SetSubject(string.Format(Strings.StringKeys.PerformanceResultsEmailSubjectFormat.LocalizedValue(), string.Format("{0:D}", dateCompleted)));

                    dialog.SetMesageText(messageText);

                    dialog.ShareFile(ResultsHistoryManager.QuarterMileResultsExportFilePath, MimeTypes.MimeType.GetMimeType(".zip"));

                    dialog.Show();
                }
                else
                {
                    // For older results the zip is rebuilt: the export directory is cleared, then
                    // six files are compressed into the export zip. A failed clear is only logged;
                    // a failed compression is logged and ends the action.
                    Action compressAction = () =>
                    {
                        // first clear the existing export directory
                        Global.LogHandler.Log(LogLevels.INFORMATION, Strings.StringKeys.PerformanceResultsExportDirectoryCleared);

                        if (!DeviceFileManager.Instance.ClearExportDirectory())
                        {
                            Global.LogHandler.Log(LogLevels.WARNING, Strings.StringKeys.PerformanceResultsExportDirectoryFailedToClear);
                        }

                        var filesToCompress = new string[]
                        {
                                   ResultsHistoryManager.PerformanceResultsFilePath,
                                   ResultsHistoryManager.PerformanceResultsUnprocessedFilePath,
                                   ResultsHistoryManager.AppInformationFilePath,
                                   ResultsHistoryManager.DeviceInformationFilePath,
                                   TroubleCodeAndSensorDataManager.TroubleCodeSensorFileModelPath,
                                   ApplicationDataEventManager.ApplicationDataEventsFilePath
                        };

                        Global.LogHandler.Log(LogLevels.INFORMATION, string.Format(Strings.StringKeys.PerformanceResultsExportCompressingAndExportingToEmailFormat,
                            ResultsHistoryManager.PerformanceResultsExportDirectoryPath,
                            ResultsHistoryManager.QuarterMileResultsExportFilePath));

                        if (!DeviceFileManager.CompressFiles(filesToCompress, Path.GetDirectoryName(ResultsHistoryManager.PerformanceResultsFilePath),
                            ResultsHistoryManager.QuarterMileResultsExportFilePath))
                        {
                            Global.LogHandler.Log(LogLevels.WARNING, Strings.StringKeys.PerformanceResultsExportCompressionFailed);

                            return;
                        }
                    };

                    var messageText = Strings.StringKeys.PerformanceResultsLastResultsMessage.LocalizedValue();

                    var dateCompleted = results.DateCompleted;

                    var dialog = new EmailShareDialog(this);

                    dialog.SetSubject(string.Format(Strings.StringKeys.PerformanceResultsEmailSubjectFormat.LocalizedValue(), string.Format("{0:D}", dateCompleted)));

                    dialog.SetMesageText(messageText);

                    // The rebuild action is handed to ShareFile together with the zip path and its
                    // MIME type.
                    dialog.ShareFile(ResultsHistoryManager.QuarterMileResultsExportFilePath, MimeTypes.MimeType.GetMimeType(".zip"), compressAction);

                    dialog.Show();
                }
            });
        }

        private void CloseButton_TouchUpInside(object sender, EventArgs e)
        {
            DismissViewController(true, null);
        }

        /// <summary>
        /// The action sheet lists "Email" only when the device can send mail, followed by "Cancel",
        /// which is always last.
        /// </summary>
        private void MenuButton_TouchUpInside(object sender, EventArgs e)
        {
            var actionSheet = new UIActionSheet();

            if (MFMailComposeViewController.CanSendMail)
            {
                actionSheet.AddButton("Email");
            }

            actionSheet.AddButton("Cancel");

            // Cancel is the last button, so its index is the count minus one: 1 with Email, 0
            // without.
            actionSheet.CancelButtonIndex = actionSheet.ButtonCount - 1;

            actionSheet.Clicked += (innerSender, innerE) =>
            {
                // Any other button, which can only be Email, starts sharing.
                if (innerE.ButtonIndex != actionSheet.CancelButtonIndex)
                {
                    shareQuarterMileResults();
                }
            };

            actionSheet.ShowInView(View);
        }

        static QuarterMileResultsViewController()
        {
            // Computed once, when the class is first used.
            CloseButtonSize = WelmeBex.Utilities.SolutionAssembly.DistanceMethods.DistanceMethods.ConvertScreenInchesToScreenPoints(0.125f);
        }
    }
}
