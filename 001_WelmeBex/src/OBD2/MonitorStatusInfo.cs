using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The monitor status since the trouble codes were cleared (service 01 PID 01): the lamp, the number of
	/// confirmed codes, and which monitors the vehicle supports and has completed. When several ECUs answer,
	/// the lamp is on if any reports it, the counts add up, and a monitor is complete only when every ECU
	/// that supports it has completed it.
	/// </summary>
	public sealed class MonitorStatusInfo
	{
		#region Constants

		private static readonly string[] continuousMonitors = { "Misfire", "Fuel system", "Comprehensive component" };

		private static readonly string[] sparkIgnitionMonitors =
		{
			"Catalyst", "Heated catalyst", "Evaporative system", "Secondary air system", "A/C refrigerant", "Oxygen sensor",
			"Oxygen sensor heater", "EGR/VVT system"
		};

		private static readonly string[] compressionIgnitionMonitors =
		{
			"NMHC catalyst", "NOx/SCR aftertreatment", null, "Boost pressure", null, "Exhaust gas sensor", "PM filter", "EGR/VVT system"
		};

		#endregion

		#region Private fields

		private readonly List<TestStatus> monitors = new List<TestStatus>();

		#endregion

		#region Initialization

		private MonitorStatusInfo(bool milOn, int troubleCodeCount)
		{
			this.MilOn = milOn;
			this.TroubleCodeCount = troubleCodeCount;
		}

		/// <summary>
		/// The status in the replies to 01 01 (each 41 01 A B C D); null when no reply carries it.
		/// </summary>
		internal static MonitorStatusInfo FromMessages(IEnumerable<EcuMessage> messages)
		{
			bool any = false;
			bool milOn = false;
			bool compressionIgnition = false;
			int count = 0;
			int continuousSupported = 0, continuousIncomplete = 0, otherSupported = 0, otherIncomplete = 0;
			foreach (EcuMessage message in messages)
			{
				byte[] data = message.Data;
				if (message.IsNegative || data.Length < 6)
					continue;
				milOn |= (data[2] & 0x80) != 0;
				count += data[2] & 0x7F;
				if (!any)
					compressionIgnition = (data[3] & 0x08) != 0;
				continuousSupported |= data[3] & 0x07;
				continuousIncomplete |= data[3] & (data[3] >> 4) & 0x07;
				otherSupported |= data[4];
				otherIncomplete |= data[4] & data[5];
				any = true;
			}
			if (!any)
				return null;

			MonitorStatusInfo status = new MonitorStatusInfo(milOn, count);
			status.AddMonitors(continuousMonitors, true, continuousSupported, continuousIncomplete);
			status.AddMonitors(compressionIgnition ? compressionIgnitionMonitors : sparkIgnitionMonitors, false, otherSupported, otherIncomplete);
			return status;
		}

		#endregion

		#region Public members

		/// <summary>
		/// Whether the malfunction indicator lamp is on.
		/// </summary>
		public bool MilOn { get; }

		/// <summary>
		/// The number of confirmed trouble codes the ECUs report.
		/// </summary>
		public int TroubleCodeCount { get; }

		/// <summary>
		/// Every monitor of the vehicle's kind of engine (continuous first): whether the vehicle supports it, and
		/// whether it reports it complete (an unsupported monitor is reported complete).
		/// </summary>
		public IList<TestStatus> TestStatuses
		{
			get { return this.monitors; }
		}

		/// <summary>
		/// Whether the vehicle passes the readiness check of a standard. <paramref name="notReadyReasons"/> is
		/// set to the reasons it does not (empty when it does): the lamp on, an incomplete continuous monitor,
		/// and the incomplete non-continuous monitors when more are incomplete than the standard allows.
		/// </summary>
		public bool IsReady(ReadinessStandard readinessStandard, ref List<string> notReadyReasons)
		{
			List<string> reasons = new List<string>();
			if (this.MilOn)
				reasons.Add("Malfunction indicator lamp is on");

			List<string> incomplete = new List<string>();
			foreach (TestStatus monitor in this.monitors)
			{
				if (monitor.ReportedComplete)
					continue;
				if (monitor.MonitorType.IsContinuous)
					reasons.Add(monitor.MonitorType.Name + " monitor not complete");
				else
					incomplete.Add(monitor.MonitorType.Name + " monitor not complete");
			}

			if (incomplete.Count > AllowedIncomplete(readinessStandard))
				reasons.AddRange(incomplete);

			notReadyReasons = reasons;
			return reasons.Count == 0;
		}

		#endregion

		#region Private methods

		private static int AllowedIncomplete(ReadinessStandard readinessStandard)
		{
			switch (readinessStandard)
			{
				case ReadinessStandard.OneIncompleteMonitorAllowed:
					return 1;
				case ReadinessStandard.TwoIncompleteMonitorsAllowed:
					return 2;
				default:
					return 0;
			}
		}

		private void AddMonitors(string[] names, bool continuous, int supported, int incomplete)
		{
			for (int bit = 0; bit < names.Length; bit++)
			{
				if (names[bit] != null)
					this.monitors.Add(new TestStatus(new MonitorType(names[bit], continuous),
						(supported & (1 << bit)) != 0 ? AvailabilityStatus.Available : AvailabilityStatus.NotAvailable, (incomplete & (1 << bit)) == 0));
			}
		}

		#endregion
	}
}
