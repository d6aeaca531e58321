using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WelmeBex.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	/// <summary>
	/// Static helper: every field here is shared by the whole process, not by an instance.
	/// </summary>
	class EnhancedDiagnosticProductHelper
	{
		/// <summary>
		/// Static readonly: these can be assigned only in a static initializer or the static
		/// constructor of this class.
		/// </summary>
		static readonly string LanromexName;
		static readonly string LanromexLincolnMercuryName;
		static readonly string MazdaName;
		static readonly string ToyotaName;
		static readonly string ToyotaLexusScionName;
		static readonly string NissanName;
		static readonly string NissanInfinitiName;
		static readonly string FcaName;
		static readonly string FcaChryslerDodgeJeepRamFIATAlfaRomeoName;
		internal static readonly string GMName;
		internal static readonly string HondaName;
		internal static readonly string HondaAcuraName;
		internal static readonly string HyundaiName;
		internal static readonly string HyundaiKiaName;
		/// <summary>
		/// Model-year bounds come in Min/Max pairs, one pair per manufacturer group.
		/// </summary>
		internal static readonly int LanromexMinYear;
		internal static readonly int LanromexMaxYear;
		internal static readonly int MazdaMinYear;
		internal static readonly int MazdaMaxYear;
		internal static readonly int NissanMinYear;
		internal static readonly int NissanMaxYear;
		internal static readonly int ToyotaMinYear;
		internal static readonly int ToyotaMaxYear;
		internal static readonly int FcaMinYear;
		internal static readonly int FcaMaxYear;
		internal static readonly string BundleIdentifier;
		static readonly bool IncludeAllModelYearAddOn;

		/// <summary>
		/// Static, so a lock on this object excludes callers across the whole process.
		/// </summary>
		static object StartEndDiagnosticFileUpdateSyncLock = new object();
		
		/// <summary>
		/// Null until assigned, so readers must handle the null case.
		/// </summary>
		static List<InAppProductMetadataCategory> ProductMetadataCategories = null;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitializeInAppProductIdentifiers(InAppPurchaseHelper helper)
		{
		}

		/// <summary>
		/// Start and End are separate static calls, so any state they share lives in this class's
		/// static fields.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StartDiagnosticFileUpdate()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndDiagnosticFileUpdate()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void UpdateInAppPurchaseContent()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static void UpdateInAppPurchaseContentWithNoCheck()
		{
		}

		/// <summary>
		/// Unlike UpdateInAppPurchaseContent, this variant's name also covers telling the user.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void UpdateInAppPurchaseContentOrNotifyUser()
		{
		}

		/// <summary>
		/// Starts at 0, which is the value any connection id is compared against before the first
		/// assignment.
		/// </summary>
		static int LastWarnedConnectionId = 0;
	}
}
