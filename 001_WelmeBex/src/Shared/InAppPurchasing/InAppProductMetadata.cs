using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WelmeBex.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// One purchasable product identifier together with its model-year range and manufacturer
	/// names.
	/// </summary>
	class InAppProductMetadata
	{
		string identifier;
		int yearMin;
		int yearMax;
		string[] manufacturers;

		/// <summary>
		/// The metadata made for each product identifier, the last one made for it.
		/// </summary>
		static readonly Dictionary<string, InAppProductMetadata> byProductIdentifier = new Dictionary<string, InAppProductMetadata>();

		/// <summary>
		/// The version of the vehicle make databases this app reads.
		/// </summary>
		internal static readonly Version VehicleDatabaseVersion = new Version(1, 0);
		
		/// <summary>
		/// Single-year overload; the range overload below takes separate bounds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal InAppProductMetadata(string identifier, int year, string[] manufacturers)
			: this(identifier, year, year, manufacturers)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal InAppProductMetadata(string identifier, int yearMin, int yearMax, string[] manufacturers)
		{
			Identifier = identifier;
			YearMin = yearMin;
			YearMax = yearMax;
			Manufacturers = manufacturers;
			lock (byProductIdentifier)
			{
				byProductIdentifier[identifier] = this;
			}
		}

		/// <summary>
		/// The metadata of the product; null when none was made for it.
		/// </summary>
		internal static InAppProductMetadata Find(string productIdentifier)
		{
			InAppProductMetadata metadata;
			lock (byProductIdentifier)
			{
				return productIdentifier != null && byProductIdentifier.TryGetValue(productIdentifier, out metadata) ? metadata : null;
			}
		}

		/// <summary>
		/// The metadata made, one for each product identifier, in the order first made.
		/// </summary>
		internal static List<InAppProductMetadata> All
		{
			get
			{
				lock (byProductIdentifier)
				{
					return new List<InAppProductMetadata>(byProductIdentifier.Values);
				}
			}
		}

		/// <summary>
		/// The kind of product.
		/// </summary>
		internal InAppProductCategoryType CategoryType { get; set; }

		/// <summary>
		/// Whether the product is a tip.
		/// </summary>
		internal bool HasTip
		{
			get { return CategoryType == InAppProductCategoryType.Tip; }
		}

		/// <summary>
		/// The product's view model (the in-app purchase helper's).
		/// </summary>
		internal InAppProductViewModel ProductViewModel { get; set; }
		
		/// <summary>
		/// The private setters mean only this class can change these values after construction.
		/// </summary>
		internal string Identifier { get { return identifier; } [MethodImpl(MethodImplOptions.NoInlining)] private set { identifier = value; } }
		
		internal int YearMin { get { return yearMin; } [MethodImpl(MethodImplOptions.NoInlining)] private set { yearMin = value; } }
		
		internal int YearMax { get { return yearMax; } [MethodImpl(MethodImplOptions.NoInlining)] private set { yearMax = value; } }
		
		/// <summary>
		/// Returns the array itself, so callers can change its elements in place.
		/// </summary>
		internal string[] Manufacturers { get { return manufacturers; } [MethodImpl(MethodImplOptions.NoInlining)] private set { manufacturers = value; } }
	}
}
