using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Named group of add-on products together with its description and optional restrictions text.
	/// </summary>
	class InAppProductMetadataCategory
	{
		string name;
		string description;
		List<InAppProductMetadata> products;
		string restrictions;
		bool usesSharedDatabase;
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal InAppProductMetadataCategory()
		{
		}

		/// <summary>
		/// When the fourth argument is a bool or is left out, this overload is chosen, and
		/// usesSharedDatabase defaults to false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal InAppProductMetadataCategory(string name, string description, List<InAppProductMetadata> products, bool usesSharedDatabase = false)
		{
		}

		/// <summary>
		/// A string fourth argument picks this overload. A literal null also lands here, because
		/// null cannot convert to bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal InAppProductMetadataCategory(string name, string description, List<InAppProductMetadata> products, string restrictions)
		{
		}
		
		internal string Name { [MethodImpl(MethodImplOptions.NoInlining)] set { name = value; } }
		
		internal string Description { [MethodImpl(MethodImplOptions.NoInlining)] set { description = value; } }
		
		/// <summary>
		/// Stores the caller's list reference; it does not copy it.
		/// </summary>
		internal List<InAppProductMetadata> Products { [MethodImpl(MethodImplOptions.NoInlining)] set { products = value; } }
		
		internal string Restrictions { [MethodImpl(MethodImplOptions.NoInlining)] set { restrictions = value; } }
		
		/// <summary>
		/// Write-only; it sets usesSharedDatabase.
		/// </summary>
		internal bool UsesSharedDatabse { [MethodImpl(MethodImplOptions.NoInlining)] set { usesSharedDatabase = value; } }
	}
}
