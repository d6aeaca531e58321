/*
 * Drives the add-on purchase flow from a navigation controller. It shows a modal alert with a
 * spinner and a Cancel button, subscribes to the app-wide purchase helper's inventory events, and
 * starts the inventory query. The first answer, success or failure, unsubscribes both handlers and
 * moves to the main thread. A success dismisses the alert and pushes a purchase table chosen from
 * the unpurchased products; a failure only dismisses and logs. Cancel sets a flag, unsubscribes
 * and dismisses, and because the flag is never cleared, this instance then no longer pushes a page
 * through the transition helper.
 */
using System;
using WelmeBex.Utilities.Software;
using WelmeBex.Utilities;
using WelmeBex.Mobile.Applications;
using System.Collections.Generic;
using System.Linq;
using UIKit;

namespace WelmeBex.Shared.InAppPurchasing
{
    public class QueryInventoryHelper
    {
        private UIAlertController loadingView;
        private UINavigationController navigationController;
        /// <summary>
        /// Set only by cancelLoading and checked only by the transition helper.
        /// </summary>
        private bool wasLoadingAddOnsCanceled = false;

        public QueryInventoryHelper(UINavigationController navigationController)
        {
            this.navigationController = navigationController;
        }

        public void QueryInventory()
        {
            showLoadingView();
            // Handlers are attached before the query starts so that an answer raised right away is
            // not missed.
            AppWide.InAppPurchaseHelper.QueryInventoryResponseReceived += HandleQueryInventoryResponseReceived;
            AppWide.InAppPurchaseHelper.QueryInventoryFailed += HandleQueryInventoryFailed;
            InAppPurchaseManager.QueryInventory();
        }

        /// <summary>
        /// This helper routes one answer of the inventory query.
        /// </summary>
        private void stopListening()
        {
            // Called by both handlers and by cancel, so a later response or failure event no
            // longer reaches this instance.
            AppWide.InAppPurchaseHelper.QueryInventoryResponseReceived -= HandleQueryInventoryResponseReceived;
            AppWide.InAppPurchaseHelper.QueryInventoryFailed -= HandleQueryInventoryFailed;
        }

        private void showLoadingView()
        {
            // The trailing newlines in the message leave space below the text for the activity
            // indicator added at (60, 55) in the alert's view.
            loadingView = UIAlertController.Create("","Please wait while loading AddOns...\n\n\n", UIAlertControllerStyle.Alert);

            UIActivityIndicatorView activityIndicatorView = new UIActivityIndicatorView(new System.Drawing.RectangleF(60, 55, 37, 37));
            activityIndicatorView.ActivityIndicatorViewStyle = UIActivityIndicatorViewStyle.Gray;

            loadingView.View.AddSubview(activityIndicatorView);
            // Cancel goes through cancelLoading, which also stops listening for the query answer.
            UIAlertAction cancelAction = UIAlertAction.Create("Cancel", UIAlertActionStyle.Default, (obj) => { cancelLoading(); });

            loadingView.AddAction(cancelAction);

            activityIndicatorView.StartAnimating();

            navigationController.PresentViewController(loadingView, true, null);
        }

        /// <summary>
        /// Shows the loading view over the navigation controller.
        /// </summary>
        internal void ShowLoadingScreen()
        {
            // Unlike QueryInventory, this subscribes to nothing and starts no query.
            showLoadingView();
        }

        /// <summary>
        /// Takes the loading view away.
        /// </summary>
        internal void DismissLoadingScreen()
        {
            dismissLoadingView();
        }

        private void dismissLoadingView()
        {
            if (loadingView != null)
            {
                loadingView.DismissViewController(true, null);
                loadingView = null;
            }
        }

        private void dismissLoadingViewWithTransitionToIAPPage(InAppProductCategoryViewModel categoryViewModel, InAppProductMetadata productMetaData)
        {
            if (wasLoadingAddOnsCanceled)
            {
                return;
            }
            if (loadingView != null)
            {
                // The purchase page is pushed from the dismissal completion, after the alert is
                // gone, and only when a category view model or product metadata was given. With
                // both null, this only dismisses.
                loadingView.DismissViewController(true, new Action(() => 
                {
                    if (categoryViewModel != null || productMetaData != null)
                    {
                        IAPTableView viewController = new IAPTableView(categoryViewModel, productMetaData);
                        navigationController.PushViewController(viewController, true);
                    }
                }));
            }
            loadingView = null;
        }

        private void cancelLoading()
        {
            wasLoadingAddOnsCanceled = true;
            stopListening();
            dismissLoadingView();
        }

        protected void HandleQueryInventoryResponseReceived(object sender, InAppPurchaseQueryInventoryEventArgs e)
        {
            stopListening();
            GCD.RunOnMainThread(() => 
            {
                // Two strategies are used. When OSInformation.IsUIAccessibilityAvailable is true,
                // a single category's page is chosen and the method returns; otherwise the
                // products of all categories are scanned.
                if (OSInformation.IsUIAccessibilityAvailable)
                {
                    InAppProductCategory category = e.ProductCategories.First((c) => c.MatchesPredicate((vm, p) => { return vm.ProductIdentifier == p.Identifier; }));
                    InAppProductCategoryViewModel categoryViewModel = null;
                    InAppProductMetadata productMetaData = null;
                    Predicate<InAppProductViewModel> vmPredicate = (vm) => { return vm.ProductAvailabilityStatus == ProductAvailabilityStatus.NotPurchased; };
                    if (category != null)
                    {
                        categoryViewModel = new InAppProductCategoryViewModel(category.CategoryType, (p) => { return p.ProductViewModel; });
                        // Looks for the first product in the category that is not purchased; its
                        // metadata selects the page to show.
                        InAppProductViewModel productViewModel = categoryViewModel.FirstOrDefault((p) => { return vmPredicate(p); });
                        if (productViewModel == null)
                        {
                            List<InAppProductCategory> productCategories = new List<InAppProductCategory>() { category, InAppPurchaseManager.PDFReportProductCategory, InAppPurchaseManager.ProLoggingProductCategory };
                            // If everything in this category is purchased, the first of the PDF
                            // report and pro logging categories whose type differs from the
                            // current one and is not Tip is taken. For example, if the current
                            // category has the PDF report's type, the pro logging category is
                            // chosen unless it is Tip.
                            category = productCategories.FirstOrDefault((c) => c.CategoryType != category.CategoryType && c.CategoryType != InAppProductCategoryType.Tip);
                            if (category is null)
                            {
                                // With no fallback category, both arguments to the transition are
                                // null, so the alert is only dismissed.
                                categoryViewModel = null;
                            }
                            else
                            {
                                productMetaData = category.ProductMetadatas.First((metadata) => { return !metadata.HasTip; });
                            }
                        }
                        else
                        {
                            productMetaData = category.ProductMetadatas.First((metadata) => { return metadata.Identifier == productViewModel.ProductIdentifier; });
                        }
                    }
                    dismissLoadingViewWithTransitionToIAPPage(categoryViewModel, productMetaData);
                    InAppProductCategory.SaveLastKnowStatus(category.ProductIdentifier, category.ProductAvailabilityStatus);
                    return;
                }
                Func<InAppProduct, bool> predicate = (c) => { return c.ProductAvailabilityStatus == ProductAvailabilityStatus.NotPurchased; };
                // Collects unpurchased products from all categories, sorted by ProductType, so
                // index 0 is the first in that ordering.
                InAppProduct[] products = e.ProductCategories.SelectMany(c => c.Products).Where(predicate).OrderBy((p) => p.ProductType).ToArray();
                if (products.Length > 0)
                {
                    InAppProduct iapProduct = products[0];
                    InAppProductMetadata productMetaData = iapProduct == null || iapProduct.ProductMetadata == null ? null : iapProduct.ProductMetadata;
                    if (productMetaData != null)
                    {
                        dismissLoadingViewWithTransitionToIAPPage(null, productMetaData);
                    }
                    else
                    {
                        // Without metadata, the page is built from the categories that contain the
                        // product, taking the first.
                        InAppProductCategory[] categories = e.ProductCategories
                            .Where(cat => cat.Products.Contains(iapProduct))
                            .ToArray();
                        if (categories.Length > 0)
                        {
                            InAppProductCategory category = categories[0];
                            // The view model combines that category's default entries, the
                            // unpurchased add-ons, and the first product of the pro logging and
                            // PDF report categories, in that order.
                            InAppProductCategoryViewModel categoryViewModel = category.CreateDefaultViewModel();
                            InAppProductCategory categoryAddOns = e.ProductCategories
                                .Where((c) => { return c.CategoryType == InAppProductCategoryType.AddOn; })
                                .First();
                            InAppProductCategoryViewModel categoryAddOnsViewModel = categoryAddOns.CreateDefaultViewModel();
                            IEnumerable<InAppProductViewModel> productAddOns = categoryAddOnsViewModel.Where((p) => { return p.ProductAvailabilityStatus == ProductAvailabilityStatus.NotPurchased; });
                            categoryViewModel.AddRange(productAddOns);
                            InAppProductMetadata proLoggingPM = InAppPurchaseManager.ProLoggingProductCategory.ProductMetadatas[0];
                            categoryViewModel.Add(proLoggingPM.ProductViewModel);
                            InAppProductMetadata PDFReportPM = InAppPurchaseManager.PDFReportProductCategory.ProductMetadatas[0];
                            categoryViewModel.Add(PDFReportPM.ProductViewModel);
                            IAPTableView viewController = new IAPTableView(categoryViewModel);
                            // Both arguments are null, so this only dismisses the alert; the page
                            // is pushed right away below rather than from the dismissal callback.
                            dismissLoadingViewWithTransitionToIAPPage(null, null);
                            navigationController.PushViewController(viewController, true);
                        }
                        else
                        {
                            dismissLoadingView();
                        }
                    }
                    return;
                }
                // When nothing is left unpurchased, the default purchase table is shown.
                IAPTableView choosePurchaseViewController = new IAPTableView();
                dismissLoadingView();
                navigationController.PushViewController(choosePurchaseViewController, true);
            });
        }

        protected void HandleQueryInventoryFailed(object sender, InAppPurchaseErrorEventArgs e)
        {
            stopListening();
            // This only dismisses the alert and logs the error description as a warning; no page
            // is pushed.
            GCD.RunOnMainThread(() => 
            {
                dismissLoadingView();
                Global.LogHandler.Log(LogLevels.WARNING, "iOS InAppPurchase Query Inventory Error: " + e.ErrorDescription);
            });
        }
    }
}
