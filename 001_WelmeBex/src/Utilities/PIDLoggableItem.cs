using System;
using WelmeBex.OBD2;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// A parameter chosen to be logged.
	/// </summary>
	public class PIDLoggableItem : LoggableItem
	{
		/// <summary>
		/// The item of a parameter (its name and units).
		/// </summary>
		public PIDLoggableItem(PID pid)
			: base(pid.Name, pid.Units, 0, 0)
		{
			this.PID = pid;
		}

		/// <summary>
		/// The parameter.
		/// </summary>
		public override PID PID { get; }

		/// <summary>
		/// The service the parameter is requested with (the first byte of its request, e.g. 1).
		/// </summary>
		public int Mode
		{
			get { return Convert.ToInt32(this.PID.PidCode.Substring(0, 2), 16); }
		}

		/// <summary>
		/// Whether the item was added for a parameter another item already logs.
		/// </summary>
		public bool PidItemChanged { get; set; }
	}
}
