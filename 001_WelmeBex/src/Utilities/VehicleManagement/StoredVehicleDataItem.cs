using System;
using System.IO;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// Data of a vehicle that the app stored in a file (such as a diagnostic report): the vehicle, when the data was
	/// captured, and the file.
	/// </summary>
	public sealed class StoredVehicleDataItem
	{
		/// <summary>
		/// The data of the vehicle with the VIN, captured at the time, stored in the file.
		/// </summary>
		public StoredVehicleDataItem(string vin, DateTime capturedAt, string filePath)
		{
			this.VIN = vin;
			this.CapturedAt = capturedAt;
			this.FilePath = filePath;
		}

		/// <summary>
		/// The vehicle identification number.
		/// </summary>
		public string VIN { get; }

		/// <summary>
		/// When the data was captured.
		/// </summary>
		public DateTime CapturedAt { get; }

		/// <summary>
		/// The file the data is stored in.
		/// </summary>
		public string FilePath { get; }

		/// <summary>
		/// Deletes the stored file; whether there was one.
		/// </summary>
		public bool Delete()
		{
			if (!File.Exists(this.FilePath))
				return false;
			File.Delete(this.FilePath);
			return true;
		}
	}
}
