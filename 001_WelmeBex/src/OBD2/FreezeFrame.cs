using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The values the vehicle stored when a trouble code was set (service 02, frame 0), as read by
	/// <see cref="ScanTool.ReadFreezeFrame"/>.
	/// </summary>
	public sealed class FreezeFrame
	{
		#region Private fields

		private readonly List<KeyValuePair<int, byte[]>> pidData;

		#endregion

		#region Initialization

		internal FreezeFrame(string troubleCode, List<KeyValuePair<int, byte[]>> pidData)
		{
			this.TroubleCode = troubleCode;
			this.pidData = pidData;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The code that stored the frame (PID 02); null when the vehicle has no frame stored.
		/// </summary>
		public string TroubleCode { get; }

		/// <summary>
		/// The frame's values, one per PID, once <see cref="PopulateTable"/> has decoded them.
		/// </summary>
		public List<GenericPIDResponse> Responses { get; } = new List<GenericPIDResponse>();

		#endregion

		#region Public methods

		/// <summary>
		/// Decodes the frame's PIDs into <see cref="Responses"/> (in PID order), in metric or English units.
		/// </summary>
		public void PopulateTable(bool englishUnits)
		{
			this.Responses.Clear();
			foreach (KeyValuePair<int, byte[]> data in this.pidData)
			{
				GenericPIDResponse response = GenericPIDResponse.FromData(data.Key, data.Value, englishUnits);
				if (response != null)
					this.Responses.Add(response);
			}
		}

		/// <summary>
		/// The sections of the frame's table: the code that stored it, then its values when it has any.
		/// </summary>
		public int GetTableSectionCount()
		{
			return this.Responses.Count > 0 ? 2 : 1;
		}

		#endregion
	}
}
