using System;
using System.Globalization;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// What the request/reply layer needs to know about a protocol: its adapter number and how its frames look.
	/// </summary>
	internal static class CommunicationProtocolExtensions
	{
		/// <summary>
		/// Whether the protocol is one of the CAN protocols (ISO-TP framing, a count byte in trouble-code replies).
		/// </summary>
		internal static bool IsCan(this CommunicationProtocol protocol)
		{
			return protocol >= CommunicationProtocol.ISO15765CAN11Bit500K;
		}

		/// <summary>
		/// Whether the protocol uses 29 bit CAN identifiers (a 4 byte header).
		/// </summary>
		internal static bool Is29BitCan(this CommunicationProtocol protocol)
		{
			return protocol == CommunicationProtocol.ISO15765CAN29Bit500K || protocol == CommunicationProtocol.ISO15765CAN29Bit250K ||
				protocol == CommunicationProtocol.SAEJ1939CAN29Bit250K;
		}

		/// <summary>
		/// Whether the protocol is a real one (not AUTO, not Unknown).
		/// </summary>
		internal static bool IsSpecific(this CommunicationProtocol protocol)
		{
			return protocol > CommunicationProtocol.AUTO && protocol <= CommunicationProtocol.User2CAN11Bit50K;
		}

		/// <summary>
		/// The adapter's one-digit protocol number ("0" to "C").
		/// </summary>
		internal static string ToAdapterNumber(this CommunicationProtocol protocol)
		{
			int number = protocol == CommunicationProtocol.Unknown ? 0 : (int)protocol;
			return number.ToString("X", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads the adapter's answer to ATDPN ("6", or "A6" when the protocol was found by the automatic search).
		/// </summary>
		internal static CommunicationProtocol FromAdapterNumber(string text)
		{
			string number = (text ?? string.Empty).Trim().ToUpperInvariant();
			if (number.StartsWith("A", StringComparison.Ordinal))
				number = number.Substring(1);
			int value;
			if (number.Length != 1 || !int.TryParse(number, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
				return CommunicationProtocol.Unknown;
			CommunicationProtocol protocol = (CommunicationProtocol)value;
			return protocol.IsSpecific() ? protocol : CommunicationProtocol.Unknown;
		}

		/// <summary>
		/// The protocol's name as the message log shows it.
		/// </summary>
		internal static string Describe(this CommunicationProtocol protocol)
		{
			switch (protocol)
			{
				case CommunicationProtocol.AUTO:
					return "Automatic";
				case CommunicationProtocol.SAEJ1850PWM:
					return "SAE J1850 PWM";
				case CommunicationProtocol.SAEJ1850VPWOBDII:
					return "SAE J1850 VPW";
				case CommunicationProtocol.ISO9141:
					return "ISO 9141-2";
				case CommunicationProtocol.ISO14230KWP5Baud:
					return "ISO 14230-4 (KWP 5BAUD)";
				case CommunicationProtocol.ISO14230KWPFast:
					return "ISO 14230-4 (KWP FAST)";
				case CommunicationProtocol.ISO15765CAN11Bit500K:
					return "ISO 15765-4 (CAN 11/500)";
				case CommunicationProtocol.ISO15765CAN29Bit500K:
					return "ISO 15765-4 (CAN 29/500)";
				case CommunicationProtocol.ISO15765CAN11Bit250K:
					return "ISO 15765-4 (CAN 11/250)";
				case CommunicationProtocol.ISO15765CAN29Bit250K:
					return "ISO 15765-4 (CAN 29/250)";
				case CommunicationProtocol.SAEJ1939CAN29Bit250K:
					return "SAE J1939 (CAN 29/250)";
				case CommunicationProtocol.User1CAN11Bit125K:
					return "USER1 (CAN 11/125)";
				case CommunicationProtocol.User2CAN11Bit50K:
					return "USER2 (CAN 11/50)";
				default:
					return "Unknown";
			}
		}
	}
}
