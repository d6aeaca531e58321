using System.Runtime.CompilerServices;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Metadata for Mazda add-ons; only the single-year base constructor is used.
	/// </summary>
	class MazdaInAppProductMetadata : InAppProductMetadata
	{
		static readonly string MazdaName;
		static readonly string IdentifierFormatString;

		/// <summary>
		/// The static constructor runs once, before the first use of this type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static MazdaInAppProductMetadata()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal MazdaInAppProductMetadata(string identifier, int year, string[] manufacturers)
			: base(identifier, year, manufacturers)
		{
		}
	}
}
