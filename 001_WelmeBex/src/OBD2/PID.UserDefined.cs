using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A parameter the user defines (<see cref="AdvancedUserPID"/>): a request sent to the vehicle, and a formula
	/// over the bytes of its reply (B1 is the first data byte after the reply's echo of the request).
	/// </summary>
	public sealed partial class PID
	{
		private static readonly Regex byteNames = new Regex(@"\bB(\d+)\b");

		/// <summary>
		/// A user-defined parameter: its digits after the service (e.g. "0C"), the number of data bytes of the
		/// reply, its name and units, the formula over the bytes, the range the user gave (not used to read the
		/// value), and whether the live-data polling asks for it.
		/// </summary>
		public PID(string pid, int byteCount, string name, string units, string formula, string minValue, string maxValue, bool isSent)
			: this(0, name, units, byteCount, 2, data => EvaluateFormula(formula, data))
		{
			this.RequestDigits = pid;
			this.FormulaText = formula;
			this.IsSent = isSent;
		}

		/// <summary>
		/// Whether the user defined the parameter (its request is <see cref="PidMode"/> followed by its digits).
		/// </summary>
		public bool UserDefined { get; set; }

		/// <summary>
		/// The service a user-defined parameter is requested with: "01" (current data) or "02" (freeze frame 0).
		/// </summary>
		public string PidMode { get; set; }

		private string RequestDigits { get; }

		/// <summary>
		/// The request of a user-defined parameter: its service, its digits and, in service 02, frame 00.
		/// </summary>
		private string UserRequest
		{
			get { return this.PidMode + this.RequestDigits + (this.PidMode == "02" ? "00" : string.Empty); }
		}

		/// <summary>
		/// The value of a formula over data bytes: B1 is the first byte, B2 the second, ...; the formula takes
		/// numbers, + - * / % and parentheses. Throws when the formula does not read, or names a byte the data
		/// does not have.
		/// </summary>
		internal static double EvaluateFormula(string formula, byte[] data)
		{
			string expression = byteNames.Replace(formula ?? string.Empty, m =>
			{
				int index = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
				if (index < 1 || index > data.Length)
					throw new FormatException("The formula reads B" + m.Groups[1].Value + ", and the reply has " + data.Length + " data bytes.");
				return data[index - 1].ToString(CultureInfo.InvariantCulture);
			});
			try
			{
				using (DataTable table = new DataTable())
					return Convert.ToDouble(table.Compute(expression, null), CultureInfo.InvariantCulture);
			}
			catch (Exception ex) when (ex is DataException || ex is InvalidCastException)
			{
				throw new FormatException("The formula \"" + formula + "\" does not read: " + ex.Message, ex);
			}
		}
	}
}
