using System;
using System.Linq;
using SQLite;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A parameter the user defines and keeps (<see cref="AdvancedUserPidRepository"/>): the request sent to the
	/// vehicle (service and digits, the module's header), the number of data bytes of the reply and the formula over
	/// them, how it is shown, and the module set-up it is read with. A line of a user-PID file holds one
	/// (<see cref="ToString"/>, <see cref="FromStringArray"/>).
	/// </summary>
	public sealed class AdvancedUserPID
	{
		/// <summary>
		/// How many fields a line has before the description, which takes the rest of the line.
		/// </summary>
		private const int FieldsBeforeDescription = 15;

		/// <summary>
		/// An empty parameter (as the repository reads one).
		/// </summary>
		public AdvancedUserPID()
		{
			this.PidMode = "01";
		}

		/// <summary>
		/// A parameter read from service 01: its name, group (not kept), number of reply bytes, range, formula,
		/// module header, digits, units, module, description and whether it is enabled.
		/// </summary>
		public AdvancedUserPID(string name, string group, int responseBytes, string minValue, string maxValue, string formula, string header, string pid, string units, string moduleName, string description, bool enabled)
			: this()
		{
			this.Name = name;
			this.ResponseBytes = responseBytes;
			this.MinValue = minValue;
			this.MaxValue = maxValue;
			this.Formula = formula;
			this.Header = header;
			this.Pid = pid;
			this.Units = units;
			this.ModuleName = moduleName;
			this.Description = description;
			this.Enabled = enabled;
		}

		/// <summary>
		/// A parameter of a vehicle's own module: as above, with the module named again for its set-up, the enhanced
		/// request (not kept), the manufacturer and whether the vehicle supports service 22.
		/// </summary>
		public AdvancedUserPID(string name, string group, int responseBytes, string minValue, string maxValue, string formula, string header, string pid, string units, string module, string description, bool enabled, string moduleName, string enhancedPid, string enhancedManufacturer, bool pid22Supported)
			: this(name, group, responseBytes, minValue, maxValue, formula, header, pid, units, moduleName, description, enabled)
		{
			this.EnhancedManufacturer = enhancedManufacturer;
			this.Pid22Supported = pid22Supported.ToString();
		}

		/// <summary>
		/// The key the repository keeps the parameter under.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		/// <summary>
		/// The name shown to the user.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The digits of the request after the service (e.g. "0C").
		/// </summary>
		public string Pid { get; set; }

		/// <summary>
		/// The service the parameter is requested with: "01" or "02".
		/// </summary>
		public string PidMode { get; set; }

		/// <summary>
		/// The address of the module the request is sent to (for a module's own parameters).
		/// </summary>
		public string Header { get; set; }

		/// <summary>
		/// How many data bytes the reply has.
		/// </summary>
		public int ResponseBytes { get; set; }

		/// <summary>
		/// The formula over the reply's bytes (B1, B2, ...).
		/// </summary>
		public string Formula { get; set; }

		/// <summary>
		/// What the parameter is, in words.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The units the value is shown with.
		/// </summary>
		public string Units { get; set; }

		/// <summary>
		/// The lowest value, as the user gave it.
		/// </summary>
		public string MinValue { get; set; }

		/// <summary>
		/// The highest value, as the user gave it.
		/// </summary>
		public string MaxValue { get; set; }

		/// <summary>
		/// The manufacturer of the vehicles whose service 22 has the parameter.
		/// </summary>
		public string EnhancedManufacturer { get; set; }

		/// <summary>
		/// Whether service 22 parameters are supported ("True" or "False").
		/// </summary>
		public string Pid22Supported { get; set; }

		/// <summary>
		/// The module the parameter is read from (e.g. "OBD", "ENG", "ABS").
		/// </summary>
		public string ModuleName { get; set; }

		/// <summary>
		/// The header the adapter sends the request with, for the module.
		/// </summary>
		public string TransmitHeader { get; set; }

		/// <summary>
		/// The address the adapter takes the module's replies from.
		/// </summary>
		public string ReceiveAttributes { get; set; }

		/// <summary>
		/// Whether the parameter is read with the others.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// The parameter as one comma-separated line of a user-PID file: name, digits, service, header, reply bytes,
		/// formula, units, minimum, maximum, module, transmit header, receive attributes, manufacturer, service 22
		/// support, enabled, then the description.
		/// </summary>
		public override string ToString()
		{
			return string.Join(",", this.Name, this.Pid, this.PidMode, this.Header, this.ResponseBytes, this.Formula, this.Units, this.MinValue, this.MaxValue,
				this.ModuleName, this.TransmitHeader, this.ReceiveAttributes, this.EnhancedManufacturer, this.Pid22Supported, this.Enabled, this.Description);
		}

		/// <summary>
		/// The parameter of a line's fields (as <see cref="ToString"/> writes them; commas of the description split
		/// it over the last fields); null when the fields are too few, or the reply bytes or the enabled flag do not
		/// read.
		/// </summary>
		public static AdvancedUserPID FromStringArray(string[] fields)
		{
			int responseBytes;
			bool enabled;
			if (fields.Length <= FieldsBeforeDescription || !int.TryParse(fields[4], out responseBytes) || !bool.TryParse(fields[14], out enabled))
				return null;
			return new AdvancedUserPID
			{
				Name = fields[0], Pid = fields[1], PidMode = fields[2], Header = fields[3], ResponseBytes = responseBytes, Formula = fields[5], Units = fields[6],
				MinValue = fields[7], MaxValue = fields[8], ModuleName = fields[9], TransmitHeader = fields[10], ReceiveAttributes = fields[11],
				EnhancedManufacturer = fields[12], Pid22Supported = fields[13], Enabled = enabled,
				Description = string.Join(",", fields.Skip(FieldsBeforeDescription)),
			};
		}
	}
}
