using System.Collections.Generic;

namespace WelmeBex.Shared.Utilities
{
	/// <summary>
	/// Constants of the in-app products.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// How the file names of the shared database's content begin (then the product's identifier).
		/// </summary>
		internal const string SharedDatabaseVersionFilenameSuffix = "SharedDatabase.";

		/// <summary>
		/// The word for a product's purchases, by the product's title, where it is not "purchases".
		/// </summary>
		internal static readonly Dictionary<string, string> ProductPluralStringResources = new Dictionary<string, string>();
	}
}
