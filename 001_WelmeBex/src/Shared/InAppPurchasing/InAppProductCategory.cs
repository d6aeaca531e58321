using System.Collections.Generic;
using Foundation;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Category holding resolved InAppProduct instances instead of raw identifiers.
	/// </summary>
	internal class InAppProductCategory
	{
		#region private fields
		
		#endregion
		
		#region public fields
		string name;
		string description;
		List<InAppProduct> products;
		string restrictions;
		bool usesSharedDatabase;
		
		internal string Name { set{ name = value; } }
		internal string Description { set{ description = value; } }
		/// <summary>
		/// The list is stored by reference, not copied.
		/// </summary>
		internal List<InAppProduct> Products { set{ products = value; } }
		internal string Restrictions { set{ restrictions = value; } }
		internal bool UsesSharedDatabase { set{ usesSharedDatabase = value; } }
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
