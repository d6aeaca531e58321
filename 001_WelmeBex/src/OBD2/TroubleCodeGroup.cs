using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The trouble codes read from the vehicle at one time: confirmed (service 03), pending (07) and permanent
	/// (0A) codes, with the lamp status and the warm-ups since the codes were last cleared, and the outcome of
	/// the read or clear as text.
	/// </summary>
	public sealed class TroubleCodeGroup
	{
		#region Private fields

		private readonly TroubleCode[] confirmed;
		private readonly TroubleCode[] pending;
		private readonly TroubleCode[] permanent;

		#endregion

		#region Initialization

		internal TroubleCodeGroup(List<TroubleCode> confirmed, List<TroubleCode> pending, List<TroubleCode> permanent, bool milOn, int warmUpsSinceCleared, string processedResponse)
		{
			this.confirmed = confirmed.ToArray();
			this.pending = pending.ToArray();
			this.permanent = permanent.ToArray();
			this.MilOn = milOn;
			this.WarmUpsSinceCleared = warmUpsSinceCleared;
			this.Processed_ScanToolResponse = processedResponse;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The confirmed codes (service 03).
		/// </summary>
		public TroubleCode[] ConfirmedDiagnosticTroubleCodes
		{
			get
			{
				return (TroubleCode[])this.confirmed.Clone();
			}
		}

		/// <summary>
		/// The pending codes (service 07).
		/// </summary>
		public TroubleCode[] PendingDiagnosticTroubleCodes
		{
			get
			{
				return (TroubleCode[])this.pending.Clone();
			}
		}

		/// <summary>
		/// The permanent codes (service 0A).
		/// </summary>
		public TroubleCode[] PermanentDiagnosticTroubleCodes
		{
			get
			{
				return (TroubleCode[])this.permanent.Clone();
			}
		}

		/// <summary>
		/// The historical codes: permanent codes of faults that are no longer confirmed (after the codes were
		/// cleared, until the ECU has seen the fault gone).
		/// </summary>
		public TroubleCode[] StoredDiagnosticTroubleCodes
		{
			get
			{
				List<TroubleCode> historical = new List<TroubleCode>();
				foreach (TroubleCode code in this.permanent)
				{
					if (!Contains(this.confirmed, code))
						historical.Add(code);
				}
				return historical.ToArray();
			}
		}

		/// <summary>
		/// The current codes: the confirmed codes and the pending codes not also confirmed.
		/// </summary>
		public TroubleCode[] CurrentDiagnosticTroubleCodes
		{
			get
			{
				List<TroubleCode> current = new List<TroubleCode>(this.confirmed);
				foreach (TroubleCode code in this.pending)
				{
					if (!Contains(this.confirmed, code))
						current.Add(code);
				}
				return current.ToArray();
			}
		}

		/// <summary>
		/// The outcome as processed from the adapter's replies: "CLEARED" after a successful clear, the
		/// refusal (e.g. "CONDITIONS NOT CORRECT") or adapter error after a failed one; after a read, the
		/// confirmed, pending and permanent codes separated by spaces, or "NO CODES".
		/// </summary>
		public string Processed_ScanToolResponse { get; }

		#endregion

		#region Internal properties

		/// <summary>
		/// Whether an ECU reported the malfunction indicator lamp on.
		/// </summary>
		internal bool MilOn { get; }

		/// <summary>
		/// The warm-up cycles since the codes were cleared (PID 30); 0 when the vehicle does not report them.
		/// </summary>
		internal int WarmUpsSinceCleared { get; }

		#endregion

		#region Public methods

		/// <summary>
		/// Whether there is something to say about the lamp or the warm-ups: the lamp is on, or warm-up cycles
		/// have passed since the codes were cleared.
		/// </summary>
		public bool HasNumWarmUpsOrMILOn()
		{
			return this.MilOn || this.WarmUpsSinceCleared > 0;
		}

		/// <summary>
		/// Every code of the group: the confirmed, then the pending, then the permanent codes.
		/// </summary>
		public TroubleCode[] GetAllExistingCodes()
		{
			List<TroubleCode> all = new List<TroubleCode>(this.confirmed);
			all.AddRange(this.pending);
			all.AddRange(this.permanent);
			return all.ToArray();
		}

		#endregion

		#region Private methods

		private static bool Contains(TroubleCode[] codes, TroubleCode code)
		{
			foreach (TroubleCode candidate in codes)
			{
				if (candidate.Code == code.Code && candidate.Ecu.Equals(code.Ecu))
					return true;
			}
			return false;
		}

		#endregion
	}
}
