using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The standard parameters of service 01 that each answering ECU of the connected vehicle supports, read from
	/// its support bitmaps once per connection (and again after the ECU choice changes).
	/// </summary>
	public sealed class CachedPids
	{
		#region Private fields

		private readonly object sync = new object();
		private readonly ScanTool scanTool;
		private ConnectionStatusDetails readFor;
		private Dictionary<EcuId, List<PID>> byEcu = new Dictionary<EcuId, List<PID>>();

		#endregion

		#region Initialization

		internal CachedPids(ScanTool scanTool)
		{
			this.scanTool = scanTool;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Reads again which parameters the vehicle's ECU now chosen supports, and updates the sending settings
		/// of the standard parameters from that (after the module the vehicle's data is asked of has changed).
		/// </summary>
		public void UpdateSendSettingsForEnhanced()
		{
			this.Forget();
			foreach (PID pid in PID.All)
				pid.UpdatePidSendingSettings();
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Whether an answering ECU supports the parameter; false until the connection is up and running.
		/// </summary>
		internal bool Supports(PID pid)
		{
			return this.Current().Values.Any(pids => pids.Contains(pid));
		}

		/// <summary>
		/// The parameters the ECU supports, in number order; empty for an ECU that did not answer.
		/// </summary>
		internal IList<PID> Of(EcuId ecu)
		{
			List<PID> pids;
			return this.Current().TryGetValue(ecu, out pids) ? pids : new List<PID>();
		}

		/// <summary>
		/// Has the next question read the support bitmaps again.
		/// </summary>
		internal void Forget()
		{
			lock (this.sync)
			{
				this.readFor = null;
			}
		}

		#endregion

		#region Private methods

		private Dictionary<EcuId, List<PID>> Current()
		{
			lock (this.sync)
			{
				ConnectionStatusDetails details = this.scanTool.ConnectionDetails;
				if (details == this.readFor)
					return this.byEcu;

				this.byEcu = new Dictionary<EcuId, List<PID>>();
				if (details.ConnectionStatus == ConnectionStatus.UpAndRunning)
				{
					try
					{
						this.byEcu = this.scanTool.ReadSupportedPidsByEcu();
					}
					catch (ScanToolException ex)
					{
						Trace.WriteLine("Reading the supported PIDs failed: " + ex.Message);
					}
				}
				// A failed read is not repeated for each parameter asked about: only a new connection reads again.
				this.readFor = details;
				return this.byEcu;
			}
		}

		#endregion
	}
}
