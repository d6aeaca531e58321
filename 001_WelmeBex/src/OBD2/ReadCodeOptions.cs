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
