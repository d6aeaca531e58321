using System.Collections.Generic;
using System.Globalization;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// One diagnostic trouble code an ECU reported (e.g. "P0301"), with the list it came from.
	/// </summary>
	public sealed class TroubleCode
	{
		#region Constants

		private static readonly char[] systemLetters = { 'P', 'C', 'B', 'U' };

		#endregion

		#region Initialization

		internal TroubleCode(string code, EcuId ecu, TroubleCodeType type, bool warningLightIlluminates)
		{
			this.Code = code;
			this.Ecu = ecu;
			this.Type = type;
			this.WarningLightIlluminates = warningLightIlluminates;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The code: the system letter (P powertrain, C chassis, B body, U network) and four digits.
		/// </summary>
		public string Code { get; }

		/// <summary>
		/// The ECU that reported it.
		/// </summary>
		public EcuId Ecu { get; }

		/// <summary>
		/// The list it came from.
		/// </summary>
		public TroubleCodeType Type { get; }

		/// <summary>
		/// Whether the code keeps the malfunction indicator lamp on: a confirmed code of an ECU that reports
		/// the lamp on.
		/// </summary>
		public bool WarningLightIlluminates { get; }

		#endregion

		#region Internal methods

		/// <summary>
		/// The code of its two bytes: the top two bits give the letter, the next two the first digit, the rest
		/// the three hex digits that follow (0x01 0x33 is P0133, 0x41 0x23 is C0123, 0xC1 0x00 is U0100).
		/// </summary>
		internal static string Decode(byte high, byte low)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2:X}{3:X2}", systemLetters[high >> 6], (high >> 4) & 0x03, high & 0x0F, low);
		}

		/// <summary>
		/// The codes in the replies to service 03, 07 or 0A. On CAN each reply starts with the number of codes;
		/// on the older buses a reply holds up to three codes, padded with zero pairs.
		/// </summary>
		internal static List<TroubleCode> FromMessages(IEnumerable<EcuMessage> messages, TroubleCodeType type, bool can, ICollection<EcuId> ecusWithLampOn)
		{
			List<TroubleCode> codes = new List<TroubleCode>();
			foreach (EcuMessage message in messages)
			{
				if (message.IsNegative)
					continue;
				byte[] data = message.Data;
				int start = 1;
				int count = int.MaxValue;
				if (can && data.Length >= 2)
				{
					count = data[1];
					start = 2;
				}
				bool lampOn = type == TroubleCodeType.Confirmed && ecusWithLampOn.Contains(message.Ecu);
				for (int i = start; i + 1 < data.Length && count > 0; i += 2)
				{
					if (data[i] == 0 && data[i + 1] == 0)
						continue;
					codes.Add(new TroubleCode(Decode(data[i], data[i + 1]), message.Ecu, type, lampOn));
					count--;
				}
			}
			return codes;
		}

		#endregion

		/// <summary>
		/// The code (e.g. "P0301").
		/// </summary>
		public override string ToString()
		{
			return this.Code;
		}
	}
}
