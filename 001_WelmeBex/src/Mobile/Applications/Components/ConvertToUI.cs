using System.Globalization;
using WelmeBex.OBD2.Enhanced;
using WelmeBex.Resources;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Texts shown to the user about the scan tool's data.
	/// </summary>
	internal static class ConvertToUI
	{
		/// <summary>
		/// The warning shown before connecting to a manufacturer network: the bus it is reached on, and how many
		/// networks are known for the vehicle.
		/// </summary>
		internal static string EnhancedNetworkConnectionWarning(EnhancedNetwork network, EnhancedNetworkCollection networks)
		{
			return Localizer.S("EnhancedNetworkConnectionWarning", network.Interface, networks.Count);
		}
	}
}
