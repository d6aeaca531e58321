using System;
using System.Linq;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Applications;
using WelmeBex.Mobile.Applications.InAppPurchasing;
using WelmeBex.Mobile.Applications.InAppPurchasing.UserInterface;
using WelmeBex.Shared.InAppPurchasing;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// Store product list for one category. Purchase events are subscribed while the view is on
    /// screen and removed when it disappears.
    /// </summary>
    public class IAPTableView : UITableViewController
    {
        private InAppProductCategoryViewModel productCategoryViewModel;
        private CustomGestureRecognizer customGestureRecognizer;

        class InAppPurchaseTableSource : UITableViewSourceStyled
        {       
            /// <summary>
            /// Product rows are 10 points taller than the base styled row.
            /// </summary>
            internal static readonly float ProductRowHeight = (float)UITableViewSourceStyled.RowHeight + 10.0f;
            
            InAppProductCategoryViewModel productCategoryViewModel;
            readonly UINavigationController navigationController;
            bool enableRestore;

            public InAppPurchaseTableSource(InAppProductCategoryViewModel productCategory, UINavigationController navigationController)
            {
                this.productCategoryViewModel = productCategory;
                this.navigationController = navigationController;
            }

            /// <summary>
            /// The restore row is the first row after the section's element rows in section 0.
            /// </summary>
            public void SetRestoreEnabled(UITableView tableView, bool isEnabled)
            {
                enableRestore = isEnabled;
                reloadRowForProductIdentifier(tableView, "RESTORE");
            }

            public void UpdateProduct(UITableView tableView, string productIdentifier)
            {
                reloadRowForProductIdentifier(tableView, productIdentifier);
            }

            /// <summary>
            /// "RESTORE" is a reserved identifier for the restore row. An unknown product
            /// identifier reloads nothing.
            /// </summary>
            private void reloadRowForProductIdentifier(UITableView tableView, string productIdentifier)
            {
                if (productIdentifier == "RESTORE")
                {
                    tableView.ReloadRows(new [] { NSIndexPath.FromRowSection(Sections[0].Elements.Count, 0) }, UITableViewRowAnimation.Automatic);
                }
                else
                {
                    var product = productCategoryViewModel.ProductViewModels.FirstOrDefault(item => item.Product.ProductIdentifier == productIdentifier);
                    if (product != null)
                    {
                        // Assumes the view-model order matches the row order in section 0.
                        var row = productCategoryViewModel.ProductViewModels.IndexOf(product);
                        tableView.ReloadRows(new [] { NSIndexPath.FromRowSection(row, 0) }, UITableViewRowAnimation.Automatic);
                    }
                }
            }

            public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
            {
            }
        }
        
        class CustomGestureRecognizer : UIGestureRecognizerDelegate 
        {
            private InAppProductCategoryViewModel productCategoryViewModel;
            private UINavigationController navigationController;

            internal CustomGestureRecognizer(InAppProductCategoryViewModel productCategoryViewModel, UINavigationController navigationController)
            {
                this.productCategoryViewModel = productCategoryViewModel;
                this.navigationController = navigationController;
            }
        }

        #region Constructors
        internal IAPTableView(InAppProductCategoryViewModel productCategoryViewModel)
        {
            this.productCategoryViewModel = productCategoryViewModel;

            // NavigationController is usually still null in the constructor, because the
            // controller is not yet pushed.
            customGestureRecognizer = new CustomGestureRecognizer(productCategoryViewModel, NavigationController);
        }
        #endregion

        #region Event Handlers
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            var footerView = new UIView(new CGRect(0, 0, View.Frame.Width, 25)) { BackgroundColor = UIColor.Black };
            var headerView = new UIView(new CGRect(0, 0, View.Frame.Width, 5)) { BackgroundColor = UIColor.Black };

            TableView.TableFooterView = footerView;
            TableView.TableHeaderView = headerView;

            // These two handlers are added on every ViewDidLoad and are never removed in this
            // class.
            productCategoryViewModel.WaitingOnContent += HandleWaitingOnContentDownload;
            productCategoryViewModel.UnableToDownloadContent += HandleUnableToDownloadContent;

            TableView.Source = new InAppPurchaseTableSource(productCategoryViewModel, NavigationController);
        }

        public override void ViewWillAppear(bool animated)
        {
        }

        public override void ViewDidAppear(bool animated)
        {
            // Paired one-for-one with the removals in ViewWillDisappear; a handler added here must
            // also be removed there, or it fires after the view is gone or is counted twice.
            productCategoryViewModel.ProductPurchasedOrRestored += HandleProductPurchasedOrRestored;
            productCategoryViewModel.PurchaseDeferred += HandlePurchaseDeferred;
            productCategoryViewModel.UnableToSaveDownloadedContent += HandleUnableToSaveDownloadedContent;
            productCategoryViewModel.RemovedPaymentTransactions += HandleRemovedPaymentTransactions;
            productCategoryViewModel.PurchaseFailedOrUserCanceled += HandlePurchaseFailedOrUserCanceled;
            productCategoryViewModel.RestoreFailedOrUserCanceled += HandleRestoreFailedOrUserCanceled;
            productCategoryViewModel.UpdatedDownloadProgress += HandleContentDownloadUpdated;
            productCategoryViewModel.MissingRestorableDownloads += HandleContentDownloadRequiresRestoreOfAllProducts;
            productCategoryViewModel.ReceiptVerificationSucceeded += HandleReceiptVerified;
        }

        public override void ViewWillDisappear(bool animated)
        {
            productCategoryViewModel.ProductPurchasedOrRestored -= HandleProductPurchasedOrRestored;
            productCategoryViewModel.PurchaseDeferred -= HandlePurchaseDeferred;
            productCategoryViewModel.UnableToSaveDownloadedContent -= HandleUnableToSaveDownloadedContent;
            productCategoryViewModel.RemovedPaymentTransactions -= HandleRemovedPaymentTransactions;
            productCategoryViewModel.PurchaseFailedOrUserCanceled -= HandlePurchaseFailedOrUserCanceled;
            productCategoryViewModel.RestoreFailedOrUserCanceled -= HandleRestoreFailedOrUserCanceled;
            productCategoryViewModel.UpdatedDownloadProgress -= HandleContentDownloadUpdated;
            productCategoryViewModel.MissingRestorableDownloads -= HandleContentDownloadRequiresRestoreOfAllProducts;
            productCategoryViewModel.ReceiptVerificationSucceeded -= HandleReceiptVerified;
        }

        public override void ViewDidDisappear(bool animated)
        {
        }

        private void updateTableSourceForProductIdentifier(string productIdentifier)
        {
            
        }

        private void HandleWaitingOnContentDownload(object sender, InAppPurchaseWaitingOnContentEventArgs e)
        {
        }

        public void HandleProductPurchasedOrRestored(object sender, InAppPurchaseProductIdentifierEventArgs e)
        {
        }

        private void HandlePurchaseDeferred(object sender, EventArgs e)
        {
        }

        private void HandleContentDownloadUpdated(object sender, InAppPurchaseDownloadEventArgs e)
        {
        }

        private void HandleContentDownloadRequiresRestoreOfAllProducts(object sender, InAppPurchaseProductEventArgs e)
        {
        }

        private void HandlePurchaseFailedOrUserCanceled(object sender, InAppPurchaseFailedOrUserCanceledEventArgs e)
        {
        }

        private void HandleRestoreFailedOrUserCanceled(object sender, InAppPurchaseErrorEventArgs e)
        {
        }

        private void HandleUnableToDownloadContent(object sender, InAppPurchaseProductEventArgs e)
        {
        }

        private void HandleUnableToSaveDownloadedContent(object sender, InAppPurchaseProductErrorEventArgs e)
        {
        }

        private void HandleRemovedPaymentTransactions(object sender, InAppPurchaseTransactionsEventArgs e)
        {
        }

        private void HandleReceiptVerified(object sender, EventArgs e)
        {
        }
        private void HandleBackClicked(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
