namespace WelmeBex.OBD2
{
	/// <summary>
	/// One complete message an ECU sent in reply to a request: the response service byte (request mode +
	/// 0x40, or 0x7F for a refusal) and what follows, after any multi-frame reassembly.
	/// </summary>
	internal sealed class EcuMessage
	{
		internal EcuMessage(EcuId ecu, byte[] data)
		{
			this.Ecu = ecu;
			this.Data = data;
		}

		/// <summary>
		/// The ECU that sent the message (Unknown while the adapter's headers are off).
		/// </summary>
		internal EcuId Ecu { get; }

		/// <summary>
		/// The message bytes, starting with the response service byte.
		/// </summary>
		internal byte[] Data { get; }

		/// <summary>
		/// Whether the ECU refused the request (negative response 7F).
		/// </summary>
		internal bool IsNegative
		{
			get
			{
				return this.Data.Length > 0 && this.Data[0] == 0x7F;
			}
		}

		/// <summary>
		/// The refusal's reason in words (for a negative response).
		/// </summary>
		internal string NegativeResponseText
		{
			get
			{
				int code = this.Data.Length >= 3 ? this.Data[2] : -1;
				switch (code)
				{
					case 0x10:
						return "GENERAL REJECT";
					case 0x11:
						return "SERVICE NOT SUPPORTED";
					case 0x12:
						return "SUB-FUNCTION NOT SUPPORTED";
					case 0x21:
						return "BUSY, REPEAT REQUEST";
					case 0x22:
						return "CONDITIONS NOT CORRECT";
					case 0x31:
						return "REQUEST OUT OF RANGE";
					default:
						return code < 0 ? "NEGATIVE RESPONSE" : "NEGATIVE RESPONSE " + code.ToString("X2", System.Globalization.CultureInfo.InvariantCulture);
				}
			}
		}
	}
}
