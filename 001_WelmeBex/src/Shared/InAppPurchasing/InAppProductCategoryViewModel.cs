using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// View model for one category. It holds the products twice: keyed by a string and as a list.
	/// </summary>
	class InAppProductCategoryViewModel
	{
		string name;
		string description;
		Dictionary<string, InAppProductViewModel> productsDictionary;
		List<InAppProductViewModel> products;
		string restrictions;
		bool usesSharedDatabase;
		
		internal string Name { [MethodImpl(MethodImplOptions.NoInlining)] set { name = value; } }
		
		internal string Description { [MethodImpl(MethodImplOptions.NoInlining)] set { description = value; } }
		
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
	}
}
