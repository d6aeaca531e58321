namespace WelmeBex.Mobile.BusinessObjects.DTC
{
	/// <summary>
	/// One trouble code of a module, with how serious it is.
	/// </summary>
	public class DTCSummary
	{
		#region Initialization

		/// <summary>
		/// The code (e.g. "P0301") at its level.
		/// </summary>
		public DTCSummary(string code, int level)
		{
			this.Code = code;
			this.Level = level;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The code.
		/// </summary>
		public string Code { get; }

		/// <summary>
		/// How serious the code is: 2 when it keeps the warning lamp on, 1 when it is confirmed, 0 when it is
		/// pending or permanent only.
		/// </summary>
		public int Level { get; }

		#endregion
	}
}
