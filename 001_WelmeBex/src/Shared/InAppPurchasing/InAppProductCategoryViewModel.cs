using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using WelmeBex.Mobile.Applications;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// View model for one category. It holds the products twice: keyed by a string and as a list.
	/// </summary>
	class InAppProductCategoryViewModel : IEnumerable<InAppProductViewModel>
	{
		string name;
		string description;
		Dictionary<string, InAppProductViewModel> productsDictionary;
		List<InAppProductViewModel> products;
		string restrictions;
		bool usesSharedDatabase;
		
		internal string Name { get { return name; } [MethodImpl(MethodImplOptions.NoInlining)] set { name = value; } }
		
		internal string Description { get { return description; } [MethodImpl(MethodImplOptions.NoInlining)] set { description = value; } }
		
		/// <summary>
		/// Each setter replaces only its own field, so setting the dictionary does not update the
		/// list, and the reverse.
		/// </summary>
		internal Dictionary<string, InAppProductViewModel> ProductsDictionary { [MethodImpl(MethodImplOptions.NoInlining)] set { productsDictionary = value; } }
		
		internal List<InAppProductViewModel> Products { [MethodImpl(MethodImplOptions.NoInlining)] set { products = value; } }
		
		internal string Restrictions { [MethodImpl(MethodImplOptions.NoInlining)] set { restrictions = value; } }
		
		/// <summary>
		/// Get-only auto-property: it is assignable only during construction, and writing
		/// Restrictions later does not change it.
		/// </summary>
		internal bool HasRestrictions { [MethodImpl(MethodImplOptions.NoInlining)] get; }
		
		internal bool UsesSharedDatabase { [MethodImpl(MethodImplOptions.NoInlining)] set { usesSharedDatabase = value; } }
		
		/// <summary>
		/// Get-only auto-property: it is fixed at construction and is not recounted when Products
		/// changes.
		/// </summary>
		internal int TotalNumberOfSupportedVehicles { [MethodImpl(MethodImplOptions.NoInlining)] get; }

		#region constructors
		/// <summary>
		/// A category of the products given later (<see cref="Products"/>, <see cref="Add"/>).
		/// </summary>
		internal InAppProductCategoryViewModel()
		{
			products = new List<InAppProductViewModel>();
		}

		/// <summary>
		/// The category of the catalogue's products of the type: the view model that the selector gives for the
		/// metadata of each.
		/// </summary>
		internal InAppProductCategoryViewModel(InAppProductCategoryType categoryType, Func<InAppProductMetadata, InAppProductViewModel> productViewModelSelector)
		{
			products = InAppProductMetadata.All.Where(metadata => metadata.CategoryType == categoryType).Select(productViewModelSelector).Where(productViewModel => productViewModel != null).ToList();
		}
		#endregion

		#region products
		/// <summary>
		/// The view models of the category's products, in order.
		/// </summary>
		internal List<InAppProductViewModel> ProductViewModels
		{
			get { return products; }
		}

		internal void Add(InAppProductViewModel productViewModel)
		{
			products.Add(productViewModel);
		}

		internal void AddRange(IEnumerable<InAppProductViewModel> productViewModels)
		{
			products.AddRange(productViewModels);
		}

		public IEnumerator<InAppProductViewModel> GetEnumerator()
		{
			return products.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// A download reporting on its own started: the products it serves follow it.
		/// </summary>
		internal void OnDownloadStarted(IDownloadInfo downloadInfo)
		{
			products.ForEach(productViewModel => productViewModel.OnDownloadStarted(downloadInfo));
		}

		internal void OnDownloadUpdated(IDownloadInfo downloadInfo)
		{
			products.ForEach(productViewModel => productViewModel.OnDownloadUpdated(downloadInfo));
		}

		internal void OnDownloadCancelled(string productIdentifier)
		{
			products.ForEach(productViewModel => productViewModel.OnDownloadCancelled(productIdentifier));
		}
		#endregion

		#region events
		// The in-app purchase helper's events, as the category's screens hear them.

		internal event EventHandler<InAppPurchaseWaitingOnContentEventArgs> WaitingOnContent
		{
			add { AppWide.InAppPurchaseHelper.WaitingOnContentDownload += value; }
			remove { AppWide.InAppPurchaseHelper.WaitingOnContentDownload -= value; }
		}

		internal event EventHandler<InAppPurchaseProductEventArgs> UnableToDownloadContent
		{
			add { AppWide.InAppPurchaseHelper.UnableToDownloadContent += value; }
			remove { AppWide.InAppPurchaseHelper.UnableToDownloadContent -= value; }
		}

		internal event EventHandler<InAppPurchaseProductIdentifierEventArgs> ProductPurchasedOrRestored
		{
			add { AppWide.InAppPurchaseHelper.ProductPurchasedOrRestored += value; }
			remove { AppWide.InAppPurchaseHelper.ProductPurchasedOrRestored -= value; }
		}

		internal event EventHandler PurchaseDeferred
		{
			add { AppWide.InAppPurchaseHelper.PurchaseDeferred += value; }
			remove { AppWide.InAppPurchaseHelper.PurchaseDeferred -= value; }
		}

		internal event EventHandler<InAppPurchaseProductErrorEventArgs> UnableToSaveDownloadedContent
		{
			add { AppWide.InAppPurchaseHelper.UnableToSaveDownloadedContent += value; }
			remove { AppWide.InAppPurchaseHelper.UnableToSaveDownloadedContent -= value; }
		}

		internal event EventHandler<InAppPurchaseTransactionsEventArgs> RemovedPaymentTransactions
		{
			add { AppWide.InAppPurchaseHelper.RemovedPaymentTransactions += value; }
			remove { AppWide.InAppPurchaseHelper.RemovedPaymentTransactions -= value; }
		}

		internal event EventHandler<InAppPurchaseFailedOrUserCanceledEventArgs> PurchaseFailedOrUserCanceled
		{
			add { AppWide.InAppPurchaseHelper.PurchaseFailedOrUserCanceled += value; }
			remove { AppWide.InAppPurchaseHelper.PurchaseFailedOrUserCanceled -= value; }
		}

		internal event EventHandler<InAppPurchaseErrorEventArgs> RestoreFailedOrUserCanceled
		{
			add { AppWide.InAppPurchaseHelper.RestoreFailedOrUserCanceled += value; }
			remove { AppWide.InAppPurchaseHelper.RestoreFailedOrUserCanceled -= value; }
		}

		internal event EventHandler<InAppPurchaseDownloadEventArgs> UpdatedDownloadProgress
		{
			add { AppWide.InAppPurchaseHelper.ProductContentDownloadUpdated += value; }
			remove { AppWide.InAppPurchaseHelper.ProductContentDownloadUpdated -= value; }
		}

		internal event EventHandler<InAppPurchaseProductEventArgs> MissingRestorableDownloads
		{
			add { AppWide.InAppPurchaseHelper.ProductContentDownloadRequiresRestoreOfAllProducts += value; }
			remove { AppWide.InAppPurchaseHelper.ProductContentDownloadRequiresRestoreOfAllProducts -= value; }
		}

		internal event EventHandler ReceiptVerificationSucceeded
		{
			add { InAppPurchaseManager.ReceiptVerified += value; }
			remove { InAppPurchaseManager.ReceiptVerified -= value; }
		}
		#endregion
	}
}
