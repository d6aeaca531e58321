using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Category holding resolved InAppProduct instances instead of raw identifiers.
	/// </summary>
	internal class InAppProductCategory : IEnumerable<InAppProduct>
	{
		#region private fields
		
		#endregion
		
		#region public fields
		string name;
		string description;
		List<InAppProduct> products;
		string restrictions;
		bool usesSharedDatabase;
		
		internal string Name { get { return name; } set{ name = value; } }
		internal string Description { get { return description; } set{ description = value; } }
		/// <summary>
		/// The list is stored by reference, not copied.
		/// </summary>
		internal List<InAppProduct> Products { get { return products; } set{ products = value; } }
		internal string Restrictions { get { return restrictions; } set{ restrictions = value; } }
		internal bool UsesSharedDatabase { get { return usesSharedDatabase; } set{ usesSharedDatabase = value; } }

		/// <summary>
		/// The category's identifier: its name.
		/// </summary>
		internal string Identifier { get { return name; } }

		/// <summary>
		/// The category as one product, for its last known status: its identifier.
		/// </summary>
		internal string ProductIdentifier { get { return name; } }

		/// <summary>
		/// The kind of products the category holds.
		/// </summary>
		internal InAppProductCategoryType CategoryType { get; set; }

		/// <summary>
		/// The catalogue's description of each product of the category that has one.
		/// </summary>
		internal List<InAppProductMetadata> ProductMetadatas
		{
			get { return products.Select(product => product.ProductMetadata).Where(metadata => metadata != null).ToList(); }
		}

		/// <summary>
		/// Unavailable when the App Store sells none of its products; else not purchased while one of them is not,
		/// and purchased when all are.
		/// </summary>
		internal ProductAvailabilityStatus ProductAvailabilityStatus
		{
			get
			{
				if (products.All(product => product.ProductAvailabilityStatus == ProductAvailabilityStatus.Unavailable))
					return ProductAvailabilityStatus.Unavailable;
				return products.Any(product => product.ProductAvailabilityStatus == ProductAvailabilityStatus.NotPurchased) ? ProductAvailabilityStatus.NotPurchased : ProductAvailabilityStatus.Purchased;
			}
		}
		#endregion

		#region methods
		/// <summary>
		/// The category of the identifiers' category, with the products given.
		/// </summary>
		internal static InAppProductCategory Create(InAppProductIdentifierCategory category, IEnumerable<InAppProduct> products)
		{
			return new InAppProductCategory(category.Name, category.Description, products.ToList(), category.Restrictions, category.UsesSharedDatabase) { CategoryType = category.CategoryType };
		}

		/// <summary>
		/// The App Store sells none of the category's products to this app.
		/// </summary>
		internal void SetCategoryAsUnauthorized()
		{
			products.ForEach(product => product.SetProductAsUnauthorized());
		}

		/// <summary>
		/// Whether one of the category's products, with its view model, meets the predicate.
		/// </summary>
		internal bool MatchesPredicate(Func<InAppProductViewModel, InAppProductMetadata, bool> predicate)
		{
			return ProductMetadatas.Any(metadata => metadata.ProductViewModel != null && predicate(metadata.ProductViewModel, metadata));
		}

		/// <summary>
		/// The view model of the category's products.
		/// </summary>
		internal InAppProductCategoryViewModel CreateDefaultViewModel()
		{
			return new InAppProductCategoryViewModel(CategoryType, metadata => metadata.ProductViewModel) { Name = name, Description = description, Restrictions = restrictions, UsesSharedDatabase = usesSharedDatabase };
		}

		/// <summary>
		/// Keeps the status last seen of the product (or category) in the user defaults.
		/// </summary>
		internal static void SaveLastKnowStatus(string productIdentifier, ProductAvailabilityStatus status)
		{
			NSUserDefaults.StandardUserDefaults.SetString(status.ToString(), "InAppProductCategory.LastKnownStatus." + productIdentifier);
		}

		public IEnumerator<InAppProduct> GetEnumerator()
		{
			return products.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
		
		#region constructors	
		internal InAppProductCategory(){}
		/// <summary>
		/// Arguments are kept as given; a null product list stays null.
		/// </summary>
		internal InAppProductCategory(string name, string description, List<InAppProduct> products, string restrictions, bool usesSharedDatabase)
		{
			this.name = name;
			this.description = description;
			this.products = products;
			this.restrictions = restrictions;
			this.usesSharedDatabase = usesSharedDatabase;
		}
		#endregion
	}
}
