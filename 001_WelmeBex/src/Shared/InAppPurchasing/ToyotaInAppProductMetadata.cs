using System.Runtime.CompilerServices;

namespace WelmeBex.Shared.InAppPurchasing
{
  /// <summary>
  /// Metadata for Toyota add-ons, with Lexus and Scion names kept alongside.
  /// </summary>
  class ToyotaInAppProductMetadata : InAppProductMetadata
  {
    static readonly string ToyotaName;
    static readonly string LexusName;
    static readonly string ScionName;
    static readonly string IdentifierFormatString;

    /// <summary>
    /// The static constructor runs once, before the first access to this type.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static ToyotaInAppProductMetadata()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal ToyotaInAppProductMetadata(string identifier, int year, string[] manufacturers)
      : base(identifier, year, manufacturers)
    {
    }
  }
}
