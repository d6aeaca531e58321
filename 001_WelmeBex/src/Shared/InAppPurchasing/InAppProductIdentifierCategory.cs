using System.Collections.Generic;
using Foundation;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Category described by product identifiers only, before store products are resolved.
	/// </summary>
	internal class InAppProductIdentifierCategory
	{
		#region private fields
		
		#endregion
		
		#region public fields
		string name;
		string description;
		List<string> productIdentifiers;
		string restrictions;
		bool usesSharedDatabase;
		
		internal string Name { set{ name = value; } }
		internal string Description { set{ description = value; } }
		/// <summary>
		/// The list is stored by reference; later changes by the caller show through.
		/// </summary>
		internal List<string> ProductIdentifiers { set{ productIdentifiers = value; } }
		internal string Restrictions { set{ restrictions = value; } }
		internal bool UsesSharedDatabase { set{ usesSharedDatabase = value; } }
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
