using System.Collections.Generic;
using System.Linq;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// The inventory: the categories asked about, in order, each with a product for each of its identifiers,
	/// which the App Store's answer then marks.
	/// </summary>
	internal class InAppPurchaseQueryInventoryResult : List<InAppProductCategory>
	{
		InAppPurchaseQueryInventoryResult(IEnumerable<InAppProductCategory> productCategories)
			: base(productCategories)
		{
		}

		/// <summary>
		/// The inventory of the categories.
		/// </summary>
		internal static InAppPurchaseQueryInventoryResult Create(List<InAppProductIdentifierCategory> productCategories)
		{
			return new InAppPurchaseQueryInventoryResult(productCategories.Select(category => InAppProductCategory.Create(category, category.Select(productIdentifier => new InAppProduct(productIdentifier)))));
		}
	}
}
