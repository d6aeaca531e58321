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
		/// Single-year overload; the range overload below takes separate bounds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal InAppProductMetadata(string identifier, int year, string[] manufacturers)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal InAppProductMetadata(string identifier, int yearMin, int yearMax, string[] manufacturers)
		{
		}
		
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
