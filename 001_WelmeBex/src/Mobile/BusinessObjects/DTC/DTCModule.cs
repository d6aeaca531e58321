using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Foundation;

namespace WelmeBex.Mobile.BusinessObjects.DTC
{
	/// <summary>
	/// The trouble codes a vehicle reported at one reading, as the phone sends them to the watch. Archived, they
	/// are lines of text: "Vehicle=NAME", "Time=TIME" (round-trip format), then one "CODE=LEVEL" a code.
	/// </summary>
	public class DTCModule
	{
		#region Private constants

		private const string VehicleKey = "Vehicle";
		private const string TimeKey = "Time";

		#endregion

		#region Initialization

		/// <summary>
		/// The codes read from the vehicle of that name, at that time.
		/// </summary>
		public DTCModule(string vehicleName, DateTime time, IEnumerable<DTCSummary> summaries)
		{
			this.VehicleName = vehicleName;
			this.Time = time;
			this.DTCSummaries = summaries.ToArray();
		}

		/// <summary>
		/// The codes of an archive; of an archive of several modules, the first vehicle and time and every code.
		/// </summary>
		protected DTCModule(string archive)
		{
			List<DTCSummary> summaries = new List<DTCSummary>();
			using (StringReader reader = new StringReader(archive))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					int equals = line.IndexOf('=');
					if (equals < 0)
						continue;
					string key = line.Substring(0, equals);
					string value = line.Substring(equals + 1);
					if (key == VehicleKey)
						this.VehicleName = this.VehicleName ?? value;
					else if (key == TimeKey)
						this.Time = this.Time == DateTime.MinValue ? DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) : this.Time;
					else
						summaries.Add(new DTCSummary(key, int.Parse(value, CultureInfo.InvariantCulture)));
				}
			}
			this.DTCSummaries = summaries.ToArray();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The name of the vehicle that reported the codes.
		/// </summary>
		public string VehicleName { get; }

		/// <summary>
		/// When the codes were read.
		/// </summary>
		public DateTime Time { get; }

		/// <summary>
		/// The codes.
		/// </summary>
		public DTCSummary[] DTCSummaries { get; }

		#endregion

		#region Public methods

		/// <summary>
		/// The modules' archive: the text of each, one after the other, as data.
		/// </summary>
		public static NSData Archive(IEnumerable<DTCModule> modules)
		{
			StringBuilder text = new StringBuilder();
			foreach (DTCModule module in modules)
			{
				text.Append(VehicleKey).Append('=').AppendLine(module.VehicleName);
				text.Append(TimeKey).Append('=').AppendLine(module.Time.ToString("o", CultureInfo.InvariantCulture));
				foreach (DTCSummary summary in module.DTCSummaries)
					text.Append(summary.Code).Append('=').AppendLine(summary.Level.ToString(CultureInfo.InvariantCulture));
			}
			return NSData.FromString(text.ToString());
		}

		#endregion
	}
}
