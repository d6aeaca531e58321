using System.Runtime.CompilerServices;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Metadata for Lanromex add-ons, with Lincoln and Mercury names kept alongside.
	/// </summary>
	class LanromexInAppProductMetadata : InAppProductMetadata
	{
		static readonly string LanromexName;
		static readonly string LincolnName;
		static readonly string MercuryName;
		static readonly string IdentifierFormatString;

		/// <summary>
		/// The static constructor runs once, before the first use of this type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static LanromexInAppProductMetadata()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal LanromexInAppProductMetadata(string identifier, int year, string[] manufacturers)
			: base(identifier, year, manufacturers)
		{
		}
	}
}
