using System.Globalization;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The names, codes and labels under which the graphs and logs know a parameter.
	/// </summary>
	public sealed partial class PID
	{
		/// <summary>
		/// Fuel system status (01 03).
		/// </summary>
		public static readonly PID FUEL_STATUS = Find(0x03);

		/// <summary>
		/// Monitor status since trouble codes were cleared (01 01): the MIL and the number of stored codes.
		/// </summary>
		public static readonly PID GET_DTC = Find(0x01);

		/// <summary>
		/// The pending ("continuous") trouble codes (service 07, not a parameter of service 01): two bytes a
		/// code.
		/// </summary>
		public static readonly PID GET_CONTINUOUS_DTC = new PID(-1, "Pending trouble codes", 0, d => (d.Length / 2).ToString(CultureInfo.CurrentCulture));

		/// <summary>
		/// The status of the connection, which the live polling reports first in each frame (under its name):
		/// no parameter of the vehicle.
		/// </summary>
		public static readonly PID ConnectionStatus = new PID(-2, "Connection", string.Empty, 0, 0, null);

		/// <summary>
		/// The request that reads the parameter: "01" and its number in hex (e.g. "010C"); "07" for the pending
		/// trouble codes; a user-defined parameter's own request.
		/// </summary>
		public string PidCode
		{
			get { return this.UserDefined ? this.UserRequest : this.Number < 0 ? "07" : "01" + this.Number.ToString("X2", CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// The label of the parameter: its name.
		/// </summary>
		public string Label
		{
			get { return this.Name; }
		}

		/// <summary>
		/// The units the parameter's values are shown in.
		/// </summary>
		public string DisplayUnits
		{
			get { return this.Units; }
		}

		/// <summary>
		/// The text of a user-defined parameter's formula; standard parameters are decoded in code and have
		/// none.
		/// </summary>
		public string FormulaText { get; private set; }

		/// <summary>
		/// Whether the parameter is in the "cart": among those that a screen now reading live values needs
		/// (or that are logged).
		/// </summary>
		public bool IsCartPID
		{
			get { return WelmeBex.Mobile.Applications.PIDOperation.Instance.IsInCart(this); }
		}

		/// <summary>
		/// The label with the units of the given unit system (values are decoded in the units of the standard,
		/// which are shown as they are).
		/// </summary>
		public string LabelForUnits(UnitSystem units)
		{
			return this.Units.Length == 0 ? this.Name : this.Name + " (" + this.Units + ")";
		}
	}
}
