using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// What a trouble-code read (<see cref="ScanTool.ReadTroubleCodes(ReadCodeOptions)"/>) does: read the
	/// current codes (confirmed and pending), the historical codes (permanent), and whether it clears the codes
	/// first.
	/// </summary>
	public sealed class ReadCodeOptions
	{
		/// <summary>
		/// Creates options that read the current and the historical codes and clear nothing.
		/// </summary>
		public ReadCodeOptions()
		{
			this.ReadsCurrentCodes = true;
			this.ReadsHistoricalCodes = true;
		}

		/// <summary>
		/// New options that read the current and the historical codes and clear nothing.
		/// </summary>
		public static ReadCodeOptions Default
		{
			get
			{
				return new ReadCodeOptions();
			}
		}

		/// <summary>
		/// Whether the confirmed (service 03) and pending (07) codes are read.
		/// </summary>
		internal bool ReadsCurrentCodes { get; private set; }

		/// <summary>
		/// Whether the permanent codes (service 0A) are read.
		/// </summary>
		internal bool ReadsHistoricalCodes { get; private set; }

		/// <summary>
		/// Whether the codes are cleared (service 04) before they are read.
		/// </summary>
		internal bool ClearsCodesFirst { get; private set; }

		/// <summary>
		/// The modules whose codes are read; null for every module that answers.
		/// </summary>
		public List<IModule> ModulesToRequest { get; set; }

		/// <summary>
		/// Whether the user is asked which kinds of codes to read before the read.
		/// </summary>
		public bool UseOptionsPromptDialog { get; internal set; }

		/// <summary>
		/// Whether the connection reads the manufacturer's own (enhanced) codes as well.
		/// </summary>
		public bool SupportsEnhanced { get; internal set; }

		/// <summary>
		/// Whether the enhanced codes are read with the older manufacturer protocol that asks for the
		/// statuses to read.
		/// </summary>
		public bool IsJ2190ESV1 { get; internal set; }

		/// <summary>
		/// Whether the codes are read with UDS (ISO 14229) requests.
		/// </summary>
		public bool IsUDSReadCodeOptions { get; internal set; }

		/// <summary>
		/// Whether the enhanced read also asks for the statuses of the codes.
		/// </summary>
		public bool SupportsEnhancedMAT2 { get; set; }

		/// <summary>
		/// Whether the user picks the kinds of codes (current, historical) to read.
		/// </summary>
		public bool SupportsESV { get; internal set; }

		/// <summary>
		/// Whether the read can keep only the codes set in engine runs since the codes were cleared.
		/// </summary>
		public bool SupportsRTL { get; set; }

		/// <summary>
		/// Whether codes of faults not seen in the last engine run are read (with <see cref="SupportsRTL"/>).
		/// </summary>
		internal bool ReadsInactiveCodes { get; private set; }

		/// <summary>
		/// Whether the monitor programs are run before the read (with <see cref="SupportsRTL"/>).
		/// </summary>
		internal bool RunsMonitoringPrograms { get; private set; }

		/// <summary>
		/// Whether the read waits for the monitor programs to finish (with <see cref="SupportsRTL"/>).
		/// </summary>
		internal bool WaitsForMonitoringPrograms { get; private set; }

		/// <summary>
		/// Sets whether the current codes (confirmed and pending) are read.
		/// </summary>
		public void SetCurrrentCodesValue(bool value)
		{
			this.ReadsCurrentCodes = value;
		}

		/// <summary>
		/// Sets whether the historical (permanent) codes are read.
		/// </summary>
		public void SetHistortoricalCodesValue(bool value)
		{
			this.ReadsHistoricalCodes = value;
		}

		/// <summary>
		/// Sets whether codes of faults not seen in the last engine run are read.
		/// </summary>
		public void SetInactiveCodesValue(bool value)
		{
			this.ReadsInactiveCodes = value;
		}

		/// <summary>
		/// Sets whether the monitor programs are run before the read, and whether the read waits for them.
		/// </summary>
		public void SetMonitoringProgramsStateValue(bool run, bool wait)
		{
			this.RunsMonitoringPrograms = run;
			this.WaitsForMonitoringPrograms = wait;
		}

		/// <summary>
		/// Sets the options for the trouble-code job the user picked: reading the codes, or clearing them
		/// (then reading what is left).
		/// </summary>
		public void UpdateConfigBasedOnTroubleCodeItemSelected(TroubleCodeItem item)
		{
			if (item == TroubleCodeItem.ClearCodes)
				this.DefaultToClearingJ1979CurrentCodes();
			else
				this.ClearsCodesFirst = false;
		}

		/// <summary>
		/// Makes the read clear the codes with the SAE J1979 clear (service 04) first, then read the current
		/// and the historical codes to show what is left.
		/// </summary>
		public void DefaultToClearingJ1979CurrentCodes()
		{
			this.ClearsCodesFirst = true;
			this.ReadsCurrentCodes = true;
			this.ReadsHistoricalCodes = true;
		}
	}
}
