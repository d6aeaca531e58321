using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// Data of a vehicle that the app stored in a file (such as a diagnostic report): the vehicle, when the data was
	/// captured, and the file.
	/// </summary>
	public sealed class StoredVehicleDataItem
	{
		private const string TimeStampFormat = "yyyy-MM-dd_HH-mm-ss";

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
		/// The data of the vehicle with the VIN captured at the time, to be stored in the folder, in a file named after
		/// both (VIN_yyyy-MM-dd_HH-mm-ss.txt).
		/// </summary>
		public static StoredVehicleDataItem Create(string folder, string vin, DateTime capturedAt)
		{
			string name = vin + "_" + capturedAt.ToString(TimeStampFormat, CultureInfo.InvariantCulture) + ".txt";
			return new StoredVehicleDataItem(vin, capturedAt, Path.Combine(Directory.CreateDirectory(folder).FullName, name));
		}

		/// <summary>
		/// The items stored in the folder, newest first.
		/// </summary>
		public static StoredVehicleDataItem[] FetchAll(string folder)
		{
			return Directory.CreateDirectory(folder).GetFiles("*.txt").Select(file =>
			{
				string name = Path.GetFileNameWithoutExtension(file.Name);
				int split = name.IndexOf('_');
				DateTime capturedAt = DateTime.ParseExact(name.Substring(split + 1), TimeStampFormat, CultureInfo.InvariantCulture);
				return new StoredVehicleDataItem(name.Substring(0, split), capturedAt, file.FullName);
			}).OrderByDescending(item => item.CapturedAt).ToArray();
		}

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
