namespace WelmeBex.OBD2
{
	/// <summary>
	/// The vehicle information of service 09: the vehicle identification number, the calibration IDs and the
	/// calibration verification numbers. A value the vehicle does not give is empty.
	/// </summary>
	public sealed class Service09Results
	{
		internal Service09Results(string vin, string calibrationIDs, string calibrationVerificationNumbers)
		{
			this.VIN = vin;
			this.CalibrationIDs = calibrationIDs;
			this.CalibrationVerificationNumbers = calibrationVerificationNumbers;
		}

		/// <summary>
		/// The 17-character vehicle identification number (PID 02).
		/// </summary>
		public string VIN { get; }

		/// <summary>
		/// The calibration IDs (PID 04), separated by ", ".
		/// </summary>
		public string CalibrationIDs { get; }

		/// <summary>
		/// The calibration verification numbers (PID 06) in hex, separated by ", ".
		/// </summary>
		public string CalibrationVerificationNumbers { get; }
	}
}
