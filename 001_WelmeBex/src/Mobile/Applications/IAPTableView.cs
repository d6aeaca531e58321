/*
 * Shows the in-app products of one category as rows of a table, followed by a final row that
 * restores earlier purchases. The nested source keeps one section with an element per product, so
 * row N is product N and the row after the last product is the restore row. Purchase and download
 * events from the category view model each lead back to a reload of the row whose product
 * identifier they carry. A restore disables that row, listens on the shared purchase helper until
 * it completes or fails, then enables the row again and reports the outcome in a message box. The
 * view-model handlers are attached in ViewDidAppear and detached in ViewWillDisappear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using WelmeBex.Mobile.Applications;
using WelmeBex.Shared.InAppPurchasing;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
    /// <summary>
    /// The table source is created in ViewDidLoad, not in a constructor, so the constructors can
    /// still add products to the category before any rows are built.
    /// </summary>
    public class IAPTableView : UITableViewController
    {
        private InAppProductCategoryViewModel productCategoryViewModel;
        private CustomGestureRecognizer customGestureRecognizer;

        class InAppPurchaseTableSource : UITableViewSourceStyled
        {       
            /// <summary>
            /// Product rows are 10 points taller than the styled source's base row height. The same
            /// height also applies to the restore row, because ViewDidLoad sets it as the
            /// table-wide RowHeight.
            /// </summary>
            internal static readonly float ProductRowHeight = (float)UITableViewSourceStyled.RowHeight + 10.0f;
            
            InAppProductCategoryViewModel productCategoryViewModel;
            readonly UINavigationController navigationController;
            /// <summary>
            /// Starts false and is first set in ViewDidLoad from CanMakePayments. It is false while
            /// a restore is running, which both blocks taps on the restore row and switches its
            /// text to "Restoring Purchases...".
            /// </summary>
            bool enableRestore;

            public InAppPurchaseTableSource(InAppProductCategoryViewModel productCategory, UINavigationController navigationController)
            {
                this.productCategoryViewModel = productCategory;
                this.navigationController = navigationController;
                Sections = new List<Section> { new Section() };
                // Only the count of these elements is used afterwards; cells and taps index
                // ProductViewModels by row. The two lists line up only while the category holds
                // the same products, in the same order, as it did when this source was built.
                Sections[0].Add(productCategory.ProductViewModels.Select(productViewModel => (Element)new StyledStringElement(productViewModel.Title)));
            }

            /// <summary>
            /// The rows' sections: section 0 holds an element per product, in order; the restore row follows them.
            /// </summary>
            private List<Section> Sections { get; }

            public void SetRestoreEnabled(UITableView tableView, bool isEnabled)
            {
                enableRestore = isEnabled;
                // The "RESTORE" identifier routes the reload to the row after the last product
                // rather than to a product row.
                reloadRowForProductIdentifier(tableView, "RESTORE");
            }

            public void UpdateProduct(UITableView tableView, string productIdentifier)
            {
                reloadRowForProductIdentifier(tableView, productIdentifier);
            }

            private void reloadRowForProductIdentifier(UITableView tableView, string productIdentifier)
            {
                if (productIdentifier == "RESTORE")
                {
                    // The restore row's index equals the product count. For example, with three
                    // products it is row 3 of section 0.
                    tableView.ReloadRows(new [] { NSIndexPath.FromRowSection(Sections[0].Elements.Count, 0) }, UITableViewRowAnimation.Automatic);
                }
                else
                {
                    // An identifier that matches none of this category's products is ignored, so
                    // events for products shown elsewhere cause no reload.
                    var product = productCategoryViewModel.ProductViewModels.FirstOrDefault(item => item.Product.ProductIdentifier == productIdentifier);
                    if (product != null)
                    {
                        // The row is the product's position in ProductViewModels, which is the
                        // same order the elements were added in.
                        var row = productCategoryViewModel.ProductViewModels.IndexOf(product);
                        tableView.ReloadRows(new [] { NSIndexPath.FromRowSection(row, 0) }, UITableViewRowAnimation.Automatic);
                    }
                }
            }

            public override nint NumberOfSections(UITableView tableView)
            {
                return Sections.Count;
            }

            public override nint RowsInSection(UITableView tableview, nint section)
            {
                // Every section reports the same count, whatever the section index: the products
                // plus one restore row.
                return Sections[0].Elements.Count + 1;
            }

            /// <summary>
            /// A product's row (its title, price or purchase, download), and last the restore row.
            /// </summary>
            public override UITableViewCell GetCell(UITableView tableView, NSIndexPath indexPath)
            {
                // The restore cell is created anew on every call rather than dequeued, so its text
                // always reflects the current enableRestore.
                if (indexPath.Row == Sections[0].Elements.Count)
                    return new UITableViewCell(UITableViewCellStyle.Default, "RESTORE") { TextLabel = { Text = enableRestore ? "Restore Purchases" : "Restoring Purchases..." } };

                IAPProductRow row = new IAPProductRow();
                // Each product row gets a fresh cell, filled from the product at the same index
                // and from the app-wide purchase helper.
                row.InitializeCell(productCategoryViewModel.ProductViewModels[(int)indexPath.Row], AppWide.InAppPurchaseHelper);
                return row;
            }

            /// <summary>
            /// A product's row opens its page; the restore row asks the App Store for the earlier purchases.
            /// </summary>
            public override void RowSelected(UITableView tableView, NSIndexPath indexPath)
            {
                // A tap on a product row pushes its detail page and returns, so the restore logic
                // below runs only for the last row.
                if (indexPath.Row < Sections[0].Elements.Count)
                {
                    navigationController.PushViewController(new IAPProductsDetailViewController(productCategoryViewModel.ProductViewModels[(int)indexPath.Row]), true);
                    return;
                }
                // Taps are ignored while a restore is running or when payments were not allowed at
                // load.
                if (!enableRestore)
                    return;

                // The row is disabled first so that repeated taps are ignored. The handler is
                // attached before the restore is started so that its completion cannot be missed.
                SetRestoreEnabled(tableView, false);
                restoreTableView = tableView;
                AppWide.InAppPurchaseHelper.RestoreCompletedSuccessfully += handleRestoreCompleted;
                AppWide.InAppPurchaseHelper.RestorePreviousPurchases();
            }

            /// <summary>
            /// The completion event carries no table, so the table view from the last tap is kept
            /// here for handleRestoreCompleted.
            /// </summary>
            private UITableView restoreTableView;

            private void handleRestoreCompleted(object sender, EventArgs e)
            {
                // The message depends on whether any product of this category reports
                // HasBeenPurchased once the restore has finished.
                EndRestore(restoreTableView, productCategoryViewModel.ProductViewModels.Any(productViewModel => productViewModel.HasBeenPurchased) ? "Your purchases were restored." : "No previous purchases were found.");
            }

            /// <summary>
            /// The restore ended: the row can be tapped again, and the message (if any) tells how it went.
            /// </summary>
            internal void EndRestore(UITableView tableView, string message)
            {
                // Detaching here, on both success and failure, keeps a later restore from running
                // this handler twice.
                AppWide.InAppPurchaseHelper.RestoreCompletedSuccessfully -= handleRestoreCompleted;
                SetRestoreEnabled(tableView, true);
                // All rows are reloaded, because a restore can change the state of any product
                // row, not only the restore row.
                tableView.ReloadData();
                // A null message, as passed when the user cancels, ends the restore without
                // showing anything.
                if (message != null)
                    IOSUtilities.DisplayMessageBox("Restore Purchases", message, false);
            }
        }
        
        /// <summary>
        /// Only stores the category and the navigation controller given at construction.
        /// </summary>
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
        /// <summary>
        /// The category's products, and the product offered when the category does not have it.
        /// </summary>
        internal IAPTableView(InAppProductCategoryViewModel productCategoryViewModel, InAppProductMetadata productMetadata)
            : this(productCategoryViewModel ?? new InAppProductCategoryViewModel { Name = productMetadata.ProductViewModel.Title })
        {
            // When a category is given, its own products are kept and the metadata's product is
            // added only if the category lacks it. When no category is given, a new one named
            // after the product is created and receives just that product.
            if (!this.productCategoryViewModel.Contains(productMetadata.ProductViewModel))
                this.productCategoryViewModel.Add(productMetadata.ProductViewModel);
        }

        /// <summary>
        /// Every product of the catalogue, to choose one to purchase.
        /// </summary>
        internal IAPTableView()
            : this(new InAppProductCategoryViewModel(InAppProductCategoryType.AddOn, metadata => metadata.ProductViewModel) { Name = "Add-Ons" })
        {
            // The catalogue list starts with the add-on products and then appends the pro logging,
            // PDF report and tip categories, in that order.
            foreach (var categoryType in new[] { InAppProductCategoryType.ProLogging, InAppProductCategoryType.PDFReport, InAppProductCategoryType.Tip })
                this.productCategoryViewModel.AddRange(new InAppProductCategoryViewModel(categoryType, metadata => metadata.ProductViewModel));
        }

        internal IAPTableView(InAppProductCategoryViewModel productCategoryViewModel)
        {
            this.productCategoryViewModel = productCategoryViewModel;
            // The category name becomes the screen title, falling back to "Purchase Extras" when
            // the name is null.
            Title = productCategoryViewModel.Name ?? "Purchase Extras";

            // Passes the NavigationController value that exists while the constructor runs.
            customGestureRecognizer = new CustomGestureRecognizer(productCategoryViewModel, NavigationController);
        }
        #endregion

        #region Event Handlers
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // A black 5-point header and a black 25-point footer are sized to the width of the
            // view at load.
            var footerView = new UIView(new CGRect(0, 0, View.Frame.Width, 25)) { BackgroundColor = UIColor.Black };
            var headerView = new UIView(new CGRect(0, 0, View.Frame.Width, 5)) { BackgroundColor = UIColor.Black };

            TableView.TableFooterView = footerView;
            TableView.TableHeaderView = headerView;

            // These two events are attached once at load, unlike the others, which follow the
            // appearance of the view.
            productCategoryViewModel.WaitingOnContent += HandleWaitingOnContentDownload;
            productCategoryViewModel.UnableToDownloadContent += HandleUnableToDownloadContent;

            TableView.RowHeight = InAppPurchaseTableSource.ProductRowHeight;
            // The source has to be assigned before the next line, because tableSource only casts
            // TableView.Source.
            TableView.Source = new InAppPurchaseTableSource(productCategoryViewModel, NavigationController);
            tableSource.SetRestoreEnabled(TableView, AppWide.InAppPurchaseHelper.CanMakePayments);
        }

        /// <summary>
        /// Valid only after ViewDidLoad has set TableView.Source. Before that, the cast has no
        /// InAppPurchaseTableSource to return.
        /// </summary>
        private InAppPurchaseTableSource tableSource
        {
            get { return (InAppPurchaseTableSource)TableView.Source; }
        }

        public override void ViewWillAppear(bool animated)
        {
        }

        /// <summary>
        /// Each appearance attaches the handlers once, and ViewWillDisappear removes the same set.
        /// Repeated showings therefore never stack up duplicate handlers.
        /// </summary>
        public override void ViewDidAppear(bool animated)
        {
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

        /// <summary>
        /// Every handler that carries a product identifier funnels through here into a reload of a
        /// single row.
        /// </summary>
        private void updateTableSourceForProductIdentifier(string productIdentifier)
        {
            tableSource.UpdateProduct(TableView, productIdentifier);
        }

        private void HandleWaitingOnContentDownload(object sender, InAppPurchaseWaitingOnContentEventArgs e)
        {
            updateTableSourceForProductIdentifier(e.ProductIdentifier);
        }

        public void HandleProductPurchasedOrRestored(object sender, InAppPurchaseProductIdentifierEventArgs e)
        {
            updateTableSourceForProductIdentifier(e.ProductIdentifier);
        }

        /// <summary>
        /// The whole table is reloaded because the deferred event names no product.
        /// </summary>
        private void HandlePurchaseDeferred(object sender, EventArgs e)
        {
            TableView.ReloadData();
            IOSUtilities.DisplayMessageBox("Purchase Deferred", "The purchase waits for approval; it completes once it is approved.", false);
        }

        private void HandleContentDownloadUpdated(object sender, InAppPurchaseDownloadEventArgs e)
        {
            updateTableSourceForProductIdentifier(e.DownloadInfo.ProductIdentifier);
        }

        private void HandleContentDownloadRequiresRestoreOfAllProducts(object sender, InAppPurchaseProductEventArgs e)
        {
            updateTableSourceForProductIdentifier(e.ProductIdentifier);
        }

        /// <summary>
        /// The product's row shows it for sale again; a failure (not a cancel) is told.
        /// </summary>
        private void HandlePurchaseFailedOrUserCanceled(object sender, InAppPurchaseFailedOrUserCanceledEventArgs e)
        {
            // The whole table is reloaded. A user cancel shows no message; any other failure shows
            // the error's title and message.
            TableView.ReloadData();
            if (!e.WasUserCanceled)
                IOSUtilities.DisplayMessageBox(e.ErrorTitle, e.ErrorMessage, false);
        }

        private void HandleRestoreFailedOrUserCanceled(object sender, InAppPurchaseErrorEventArgs e)
        {
            // Ends the restore in the same way as a success. A cancel passes null so that no
            // message is shown; any other failure shows the error description.
            tableSource.EndRestore(TableView, e.WasUserCanceled ? null : "The purchases could not be restored: " + e.ErrorDescription);
        }

        private void HandleUnableToDownloadContent(object sender, InAppPurchaseProductEventArgs e)
        {
            updateTableSourceForProductIdentifier(e.ProductIdentifier);
        }

        private void HandleUnableToSaveDownloadedContent(object sender, InAppPurchaseProductErrorEventArgs e)
        {
            updateTableSourceForProductIdentifier(e.ProductIdentifier);
        }

        private void HandleRemovedPaymentTransactions(object sender, InAppPurchaseTransactionsEventArgs e)
        {
            // Reloads the row of each product named by a removed transaction. Identifiers that
            // belong to no product here are ignored downstream.
            foreach (var transaction in e.Transactions)
                updateTableSourceForProductIdentifier(transaction.Payment.ProductIdentifier);
        }

        private void HandleReceiptVerified(object sender, EventArgs e)
        {
            // Verification names no product, so all rows are refreshed.
            TableView.ReloadData();
        }
        private void HandleBackClicked(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
