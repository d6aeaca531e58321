using System.Collections.Generic;

namespace WelmeBex.OBD2.Analysis
{
	/// <summary>
	/// The trouble codes the app knows. The standard ones are the code ranges defined alike for all vehicles
	/// (P0, P2, P34-P39, B0, B3, C0, C3, U0, U3); the rest are defined by each manufacturer.
	/// </summary>
	public sealed class FaultCodeManager
	{
		#region Private fields

		private static readonly FaultCodeManager instance = new FaultCodeManager();
		private static readonly string[] standardCodePrefixes = { "P0", "P2", "P34", "P35", "P36", "P37", "P38", "P39", "B0", "B3", "C0", "C3", "U0", "U3" };

		private readonly HashSet<string> knownPrefixes = new HashSet<string>();

		#endregion

		#region Public properties

		/// <summary>
		/// The app's trouble codes.
		/// </summary>
		public static FaultCodeManager Instance
		{
			get
			{
				return instance;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Adds the standard code ranges to the known codes (once, however often it is called).
		/// </summary>
		public void AddKnownStandardCodes()
		{
			lock (this.knownPrefixes)
			{
				this.knownPrefixes.UnionWith(standardCodePrefixes);
			}
		}

		#endregion
	}
}
