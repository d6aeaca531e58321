namespace WelmeBex.OBD2
{
	/// <summary>
	/// A request for a parameter and the response it got.
	/// </summary>
	public sealed class PIDBlock
	{
		/// <summary>
		/// The block of a value that is not a parameter's (e.g. the connection status): no request, no data.
		/// </summary>
		internal static readonly PIDBlock None = new PIDBlock(null, new byte[0]);

		/// <summary>
		/// Creates the block of a parameter's response data.
		/// </summary>
		internal PIDBlock(PID pid, byte[] data)
		{
			this.Response = new PIDResponse(pid, data);
		}

		/// <summary>
		/// The response.
		/// </summary>
		public PIDResponse Response { get; }
	}

	/// <summary>
	/// A parameter's response data.
	/// </summary>
	public sealed class PIDResponse
	{
		internal PIDResponse(PID pid, byte[] data)
		{
			this.Pid = pid;
			this.Data = data;
		}

		/// <summary>
		/// The parameter answered (null for a value that is not a parameter's).
		/// </summary>
		public PID Pid { get; }

		/// <summary>
		/// The response's data bytes.
		/// </summary>
		public byte[] Data { get; }

		/// <summary>
		/// The request code of the parameter answered (e.g. "010C"); empty for a value that is not a
		/// parameter's.
		/// </summary>
		public string PID
		{
			get { return this.Pid == null ? string.Empty : this.Pid.PidCode; }
		}

		/// <summary>
		/// The count the response carries: for the monitor status (01 01) the number of stored trouble codes
		/// (the first byte without the MIL bit), for the pending codes (07) the number of codes.
		/// </summary>
		public int tx
		{
			get
			{
				if (this.Pid == null || this.Data.Length == 0)
					return 0;
				return this.Pid.Number < 0 ? this.Data.Length / 2 : this.Data[0] & 0x7F;
			}
		}

		/// <summary>
		/// The parameter's value as a number; NaN for a parameter that is not a quantity.
		/// </summary>
		public double Value
		{
			get { return this.Pid != null && this.Pid.IsNumeric ? this.Pid.Decode(this.Data) : double.NaN; }
		}
	}
}
