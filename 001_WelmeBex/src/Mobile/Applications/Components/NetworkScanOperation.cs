using System.Linq;
using WelmeBex.OBD2;
using WelmeBex.OBD2.Enhanced;
using WelmeBex.Resources;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Looks for a manufacturer network of the connected vehicle among the known definitions (reached on the bus
	/// of the network it starts from, or on any bus) and chooses it, with progress shown on the connection's
	/// dialog display.
	/// </summary>
	internal class NetworkScanOperation
	{
		private readonly ConnectOptions connectOptions;
		private readonly EnhancedNetwork startNetwork;

		/// <summary>
		/// Prepares a scan for the connection, starting from the network's bus (Unknown: any bus).
		/// </summary>
		internal NetworkScanOperation(ConnectOptions connectOptions, EnhancedNetwork startNetwork)
		{
			this.connectOptions = connectOptions;
			this.startNetwork = startNetwork;
		}

		/// <summary>
		/// Scans in the background. A network found is chosen and the progress dialog goes; when none is found,
		/// the progress dialog says so.
		/// </summary>
		internal void Execute()
		{
			IDialogDisplay dialog = CommonUITasks.DisplayIndeterminateProgress(this.connectOptions.DialogDisplay, Constants.SelectCarModuleNetworkMsg, Constants.ProgressTitle);
			EnhancedDiagnostic diagnostic = ScanTool.Instance.EnhancedDiagnostics.GetEnhancedDiagnostics();
			diagnostic.RetrieveEnhancedNetworks(() =>
			{
				EnhancedNetwork found = diagnostic.LocalIslands[ScanTool.Instance.ConnectedProtocol] == null ? null
					: diagnostic.EnhancedNetworks.FirstOrDefault(n => this.startNetwork.Interface == CommunicationInterface.Unknown || n.Interface == this.startNetwork.Interface);
				if (found != null)
				{
					ScanTool.Instance.EnhancedDiagnostics.SelectEnhancedNetwork(found);
					dialog.Dismiss(DialogId.ConnectionProgress);
				}
				else
				{
					dialog.SetMessage(DialogId.ConnectionProgress, Localizer.Get("NoCompatibleNetworkFound"));
				}
			}, true);
		}
	}
}
