using System;
using System.Collections.Generic;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities.VehicleManagement
{
	/// <summary>
	/// The parameters saved for the reports of a vehicle's ECU, kept in the app's preferences under the VIN and
	/// the ECU's address.
	/// </summary>
	public sealed class ReportingPersistence
	{
		private readonly string key;

		internal ReportingPersistence(string vin, EcuId ecu)
		{
			this.key = "Reporting." + vin + "." + ecu + ".Enhanced";
		}

		/// <summary>
		/// The names of the manufacturer ("enhanced") parameters saved for the reports, one a line in the
		/// preferences; empty when none are saved.
		/// </summary>
		public IList<string> Enhanced
		{
			get
			{
				string saved = PreferenceStore.Shared.GetValueOrDefault<string>(this.key, null);
				return saved == null ? new List<string>() : new List<string>(saved.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
			}
		}
	}
}
