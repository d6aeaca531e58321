using System.Collections;
using System.Collections.Generic;
using Foundation;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Category described by product identifiers only, before store products are resolved.
	/// </summary>
	internal class InAppProductIdentifierCategory : IEnumerable<string>
	{
		#region private fields
		
		#endregion

		/// <summary>
		/// The part of a vehicle product's identifier, after the bundle identifier, that names vehicle purchases.
		/// </summary>
		internal const string VehiclePurchasesProductParentName = "vehicles";

		/// <summary>
		/// The part of an add-on's identifier, after the bundle identifier, that names the advanced error codes
		/// (decode table) add-ons.
		/// </summary>
		internal const string VehicleAdvancedErrorCodesProductParentName = "advancederrorcodes";
		
		#region public fields
		string name;
		string description;
		List<string> productIdentifiers;
		string restrictions;
		bool usesSharedDatabase;
		
		internal string Name { get { return name; } set{ name = value; } }
		internal string Description { get { return description; } set{ description = value; } }
		/// <summary>
		/// The list is stored by reference; later changes by the caller show through.
		/// </summary>
		internal List<string> ProductIdentifiers { get { return productIdentifiers; } set{ productIdentifiers = value; } }
		internal string Restrictions { get { return restrictions; } set{ restrictions = value; } }
		internal bool UsesSharedDatabase { get { return usesSharedDatabase; } set{ usesSharedDatabase = value; } }

		/// <summary>
		/// The kind of products the category holds.
		/// </summary>
		internal InAppProductCategoryType CategoryType { get; set; }
		#endregion

		#region IEnumerable
		/// <summary>
		/// The category's product identifiers.
		/// </summary>
		public IEnumerator<string> GetEnumerator()
		{
			return productIdentifiers.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
		
		#region constructors	
		internal InAppProductIdentifierCategory(){}
		/// <summary>
		/// Each argument is stored as given, with no null or duplicate checks.
		/// </summary>
		internal InAppProductIdentifierCategory(string name, string description, List<string> productIdentifiers, string restrictions, bool usesSharedDatabase)
		{
			this.name = name;
			this.description = description;
			this.productIdentifiers = productIdentifiers;
			this.restrictions = restrictions;
			this.usesSharedDatabase = usesSharedDatabase;
		}
		#endregion
	}
}
