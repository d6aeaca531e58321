namespace WelmeBex.Utilities
{
	/// <summary>
	/// A vehicle's general information, from its VIN.
	/// </summary>
	public sealed class VehicleGeneralInfo
	{
		/// <summary>
		/// The year codes of VIN position 10 for the model years 1980 to 2009 (ISO 3779); they repeat every
		/// 30 years.
		/// </summary>
		private const string yearCodes = "ABCDEFGHJKLMNPRSTVWXY123456789";

		/// <summary>
		/// The information of the vehicle with this VIN (null: a vehicle that gave none).
		/// </summary>
		public VehicleGeneralInfo(string vin)
		{
			if (vin == null || vin.Length != 17)
				return;
			int index = yearCodes.IndexOf(char.ToUpperInvariant(vin[9]));
			// A letter in position 7 marks the 2010-2039 cycle of year codes (a digit: 1980-2009).
			if (index >= 0)
				this.ModelYear = 1980 + index + (char.IsLetter(vin[6]) ? 30 : 0);
		}

		/// <summary>
		/// The model year; 0 when the VIN does not tell it.
		/// </summary>
		public int ModelYear { get; }
	}
}
