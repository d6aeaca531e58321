using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelmeBex.Shared.InAppPurchasing;

namespace WelmeBex.Shared.Utilities
{
	/// <summary>
	/// The app's vehicle data that add-ons bring.
	/// </summary>
	internal static class WelmeBexUtilities
	{
		/// <summary>
		/// The decode tables of the advanced error codes add-ons, one folder per version kept; registered by
		/// <see cref="RegisterModifiedVehicleDecodeTable"/>.
		/// </summary>
		internal static IReadOnlyList<string> ModifiedVehicleDecodeTables { get; private set; } = new string[0];

		/// <summary>
		/// Registers the decode tables the advanced error codes add-ons brought: their content kept in the
		/// persisted content directory.
		/// </summary>
		internal static void RegisterModifiedVehicleDecodeTable()
		{
			string persistedContentDirectory = InAppPurchaseFileUtilities.Instance.PersistedContentDirectory;
			ModifiedVehicleDecodeTables = Directory.Exists(persistedContentDirectory)
				? Directory.GetDirectories(persistedContentDirectory)
					.Where(productDirectory => Path.GetFileName(productDirectory).Contains("." + InAppProductIdentifierCategory.VehicleAdvancedErrorCodesProductParentName + "."))
					.SelectMany(Directory.GetDirectories)
					.ToList()
				: new List<string>();
		}
	}
}
