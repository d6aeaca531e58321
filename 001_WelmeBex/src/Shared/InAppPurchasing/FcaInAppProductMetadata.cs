using System.Runtime.CompilerServices;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Metadata for FCA add-ons, which cover the Chrysler, Dodge, Jeep, Ram, FIAT and Alfa Romeo
	/// names.
	/// </summary>
	class FcaInAppProductMetadata : InAppProductMetadata
	{
		static readonly string FCAName;
		static readonly string ChryslerName;
		static readonly string DodgeName;
		static readonly string JeepName;
		static readonly string RamName;
		static readonly string FIATName;
		static readonly string AlfaRomeoName;
		
		/// <summary>
		/// Internal, unlike the other names here, so code elsewhere in the assembly can read it.
		/// </summary>
		internal static readonly string ManufacturerIdentiferName;
		static readonly string IdentifierFormatString;

		/// <summary>
		/// The static constructor runs once, before the first use of this type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static FcaInAppProductMetadata()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal FcaInAppProductMetadata(string identifier, int year, string[] manufacturers)
			: base(identifier, year, manufacturers)
		{
		}
	}
}
