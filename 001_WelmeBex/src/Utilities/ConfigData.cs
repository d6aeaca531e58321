using System.Collections.Generic;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The trouble-code read options each client of the OBD-II layer uses, kept by client.
	/// </summary>
	public static class ConfigData
	{
		private static readonly Dictionary<string, ReadCodeOptions> readCodeOptions = new Dictionary<string, ReadCodeOptions>();

		/// <summary>
		/// The client's read options, made for the connection on first use (UDS reads where the connection
		/// reads codes with UDS), and set to read the codes (not clear them).
		/// </summary>
		public static ReadCodeOptions GetOrCreateReadCodeOptionsAndInitializeTroubleshootingMode(string clientApplicationIdentifier, OBDIIECUConnection connection)
		{
			ReadCodeOptions options;
			lock (readCodeOptions)
			{
				if (!readCodeOptions.TryGetValue(clientApplicationIdentifier, out options))
				{
					options = new ReadCodeOptions { IsUDSReadCodeOptions = connection.SupportsUDS };
					readCodeOptions.Add(clientApplicationIdentifier, options);
				}
			}
			options.UpdateConfigBasedOnTroubleCodeItemSelected(TroubleCodeItem.ReadCodes);
			return options;
		}
	}
}
