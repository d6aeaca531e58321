using System.Collections.Generic;
using System.Linq;
using WelmeBex.OBD2;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The parameters of the connected vehicle: those it supports and those chosen to be logged.
	/// </summary>
	internal sealed class PIDs
	{
		private static readonly PIDs instance = new PIDs();

		private PIDs()
		{
			this.LoggedItems.Load();
		}

		/// <summary>
		/// The app's parameters.
		/// </summary>
		internal static PIDs Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Whether, while data is collected, only the parameters in the cart are refreshed.
		/// </summary>
		internal static bool RefreshOnlyCartDataWhileCollecting { get; set; }

		/// <summary>
		/// The standard parameters the connected vehicle supports (read from it); none when not connected.
		/// </summary>
		internal static PID[] SupportedPIDs
		{
			get
			{
				if (ScanTool.Instance.ConnectionDetails.ConnectionStatus != ConnectionStatus.UpAndRunning)
					return new PID[0];
				return ScanTool.Instance.ReadSupportedPids().ToArray();
			}
		}

		/// <summary>
		/// The parameters chosen to be logged.
		/// </summary>
		internal PIDSupported[] OBD2LoggingPIDs { get; set; }

		/// <summary>
		/// The items chosen to be logged, kept (when saved) in the app's data folder as PidValuesConfiguration.xml, and read
		/// from it as the app starts.
		/// </summary>
		internal PidValuesConfiguration LoggedItems { get; } = new PidValuesConfiguration(ApplicationPaths.ApplicationDataPath);

		/// <summary>
		/// The parameter of a collection entry (key: the collection, value: the parameter); null when the value
		/// is not a parameter (e.g. a sensor).
		/// </summary>
		internal PIDSupported ConvertKeyValuePairToPIDSupported(KeyValuePair<string, object> entry)
		{
			PID pid = entry.Value as PID;
			return pid == null ? null : PIDSupported.Create(pid);
		}
	}
}
