using System.Runtime.CompilerServices;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Metadata for Nissan add-ons, with the Infiniti name kept alongside.
	/// </summary>
	class NissanInAppProductMetadata : InAppProductMetadata
	{
		static readonly string NissanName;
		static readonly string InfinitiName;
		static readonly string IdentifierFormatString;

		/// <summary>
		/// The static constructor runs once, before the first use of this type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static NissanInAppProductMetadata()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal NissanInAppProductMetadata(string identifier, int year, string[] manufacturers)
			: base(identifier, year, manufacturers)
		{
		}
	}
}
