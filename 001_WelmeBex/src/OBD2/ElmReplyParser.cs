using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Reads what an ELM327-style adapter prints for an OBD-II request (the text before its '>' prompt) into
	/// the ECU messages that answer the request. Handles spaces on or off (ATS1/ATS0), headers off (ATH0: the
	/// data only; a multi-frame CAN reply as a byte count line "014" then lines "0: ...", "1: ...") and headers on
	/// (ATH1: each line starts with the ECU's header; CAN frames keep their ISO-TP PCI byte and are reassembled
	/// per ECU; on the older buses the last byte is the checksum), several ECUs answering, an echo of the
	/// command, "SEARCHING...", and the adapter's error lines.
	/// </summary>
	internal static class ElmReplyParser
	{
		#region Constants

		/// <summary>
		/// The error lines the adapter prints instead of data (compared without spaces, as ATS0 prints them).
		/// </summary>
		private static readonly string[] errorLines =
		{
			"NO DATA", "UNABLE TO CONNECT", "CAN ERROR", "BUS ERROR", "BUS BUSY", "FB ERROR", "DATA ERROR",
			"BUFFER FULL", "STOPPED", "?", "LV RESET", "ACT ALERT", "RX ERROR"
		};

		#endregion

		#region Internal methods

		/// <summary>
		/// Parses the adapter's reply to a request (hex digits, e.g. "0902"). <paramref name="headers"/> says
		/// whether the adapter prints headers (ATH1); <paramref name="protocol"/> is the vehicle's protocol
		/// (when unknown, the header layout is told from the line).
		/// </summary>
		internal static ElmReply Parse(string text, string request, bool headers, CommunicationProtocol protocol)
		{
			string command = Compact(request);
			byte[] requestBytes = ToBytes(command);
			List<EcuMessage> messages = new List<EcuMessage>();
			Dictionary<EcuId, FrameAssembly> assemblies = new Dictionary<EcuId, FrameAssembly>();
			FrameAssembly headerless = null;
			string error = null;
			string unrecognised = null;
			bool searched = false;
			bool broken = false;

			foreach (string rawLine in (text ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string line = rawLine.Trim().ToUpperInvariant();
				string compact = Compact(line);
				if (compact.Length == 0 || compact == command)
					continue;

				if (compact.StartsWith("SEARCHING", StringComparison.Ordinal))
				{
					searched = true;
					continue;
				}

				if (compact.StartsWith("BUSINIT", StringComparison.Ordinal))
				{
					if (compact.Contains("ERROR"))
						error = error ?? "BUS INIT: ...ERROR";
					continue;
				}

				string errorLine = FindError(compact);
				if (errorLine != null)
				{
					error = error ?? errorLine;
					continue;
				}

				bool parsed = headers ? ParseWithHeader(compact, protocol, assemblies, messages, ref broken) : ParseHeaderless(compact, ref headerless, messages, ref broken);
				if (!parsed)
					unrecognised = unrecognised ?? line;
			}

			// A multi-frame reply that stopped short, or frames out of sequence, is a data error.
			if (broken || headerless != null || assemblies.Count > 0)
				error = error ?? "DATA ERROR";

			List<EcuMessage> answers = new List<EcuMessage>();
			foreach (EcuMessage message in messages)
			{
				if (Answers(message, requestBytes))
					answers.Add(message);
			}

			if (answers.Count == 0 && error == null)
				error = unrecognised ?? "NO DATA";

			return new ElmReply(answers, error, searched);
		}

		/// <summary>
		/// The text without spaces, in capitals.
		/// </summary>
		internal static string Compact(string text)
		{
			StringBuilder compact = new StringBuilder();
			foreach (char c in text ?? string.Empty)
			{
				if (!char.IsWhiteSpace(c))
					compact.Append(char.ToUpperInvariant(c));
			}
			return compact.ToString();
		}

		/// <summary>
		/// The bytes of an even number of hex digits; null for anything else.
		/// </summary>
		internal static byte[] ToBytes(string hex)
		{
			if (string.IsNullOrEmpty(hex) || hex.Length % 2 != 0 || !IsHex(hex))
				return null;
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
			return bytes;
		}

		#endregion

		#region Private methods

		private static string FindError(string compact)
		{
			if (compact.Contains("<DATAERROR"))
				return "DATA ERROR";
			if (compact.Contains("<RXERROR"))
				return "RX ERROR";
			foreach (string errorLine in errorLines)
			{
				if (compact == Compact(errorLine))
					return errorLine;
			}
			if (compact.Length == 5 && compact.StartsWith("ERR", StringComparison.Ordinal) && IsHex(compact.Substring(3)))
				return compact;
			return null;
		}

		/// <summary>
		/// A line printed with headers off: a byte count ("014") opening a multi-frame reply, one of its
		/// numbered lines ("0:490201..."), or a whole single message.
		/// </summary>
		private static bool ParseHeaderless(string compact, ref FrameAssembly headerless, List<EcuMessage> messages, ref bool broken)
		{
			if (compact.Length == 3 && IsHex(compact))
			{
				if (headerless != null)
					broken = true;
				headerless = new FrameAssembly(EcuId.Unknown, int.Parse(compact, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
				return true;
			}

			if (compact.Length > 2 && compact[1] == ':' && IsHex(compact.Substring(0, 1)))
			{
				byte[] frameData = ToBytes(compact.Substring(2));
				if (headerless == null || frameData == null)
					return false;
				int index = int.Parse(compact.Substring(0, 1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
				if (index != headerless.NextIndex)
				{
					broken = true;
					headerless = null;
					return true;
				}
				headerless.Append(frameData, 0);
				if (headerless.IsComplete)
				{
					messages.Add(headerless.ToMessage());
					headerless = null;
				}
				return true;
			}

			byte[] data = ToBytes(compact);
			if (data == null)
				return false;
			messages.Add(new EcuMessage(EcuId.Unknown, data));
			return true;
		}

		/// <summary>
		/// A line printed with headers on: the header, then on CAN one ISO-TP frame (single, first,
		/// consecutive or flow control), on the older buses the message and its checksum byte.
		/// </summary>
		private static bool ParseWithHeader(string compact, CommunicationProtocol protocol, Dictionary<EcuId, FrameAssembly> assemblies, List<EcuMessage> messages, ref bool broken)
		{
			bool can;
			int headerLength;
			if (protocol.IsCan())
			{
				can = true;
				headerLength = protocol.Is29BitCan() ? 8 : 3;
			}
			else if (protocol.IsSpecific())
			{
				can = false;
				headerLength = 6;
			}
			else if (compact.Length % 2 == 1)
			{
				can = true;
				headerLength = 3;
			}
			else
			{
				can = compact.StartsWith("18DA", StringComparison.Ordinal) || compact.StartsWith("18DB", StringComparison.Ordinal);
				headerLength = can ? 8 : 6;
			}

			if (compact.Length <= headerLength)
				return false;
			string header = compact.Substring(0, headerLength);
			byte[] bytes = ToBytes(compact.Substring(headerLength));
			if (!IsHex(header) || bytes == null)
				return false;

			if (!can)
			{
				// Priority, target, source; the message ends with the checksum byte.
				if (bytes.Length < 2)
					return false;
				byte[] data = new byte[bytes.Length - 1];
				Array.Copy(bytes, data, data.Length);
				messages.Add(new EcuMessage(EcuId.FromHeader(header.Substring(4, 2)), data));
				return true;
			}

			EcuId ecu = EcuId.FromHeader(header);
			int frameType = bytes[0] >> 4;
			int low = bytes[0] & 0x0F;
			FrameAssembly assembly;
			switch (frameType)
			{
				case 0:
					// Single frame: the PCI byte gives the length; what follows it is padding.
					if (low == 0 || low > bytes.Length - 1)
						return false;
					byte[] single = new byte[low];
					Array.Copy(bytes, 1, single, 0, low);
					messages.Add(new EcuMessage(ecu, single));
					return true;
				case 1:
					// First frame: a 12 bit length, then the first six bytes.
					if (bytes.Length < 2)
						return false;
					if (assemblies.ContainsKey(ecu))
						broken = true;
					assembly = new FrameAssembly(ecu, (low << 8) | bytes[1]);
					assembly.Append(bytes, 2);
					assemblies[ecu] = assembly;
					break;
				case 2:
					// Consecutive frame: a 4 bit sequence number, then up to seven bytes.
					if (!assemblies.TryGetValue(ecu, out assembly))
						return false;
					if (low != assembly.NextIndex)
					{
						broken = true;
						assemblies.Remove(ecu);
						return true;
					}
					assembly.Append(bytes, 1);
					break;
				case 3:
					// Flow control, sent by the tester side: no data.
					return true;
				default:
					return false;
			}

			if (assembly.IsComplete)
			{
				messages.Add(assembly.ToMessage());
				assemblies.Remove(ecu);
			}
			return true;
		}

		/// <summary>
		/// Whether a message answers the request: the response service byte (request mode + 0x40) and, for
		/// the services with a parameter number, the same parameter; or a refusal of the request's service
		/// (7F), except "response pending" (NRC 78), which a later answer follows.
		/// </summary>
		private static bool Answers(EcuMessage message, byte[] request)
		{
			byte[] data = message.Data;
			if (data.Length == 0)
				return false;
			if (request == null || request.Length == 0)
				return true;
			if (data[0] == 0x7F)
				return data.Length >= 3 && data[1] == request[0] && data[2] != 0x78;
			if (data[0] != (byte)(request[0] + 0x40))
				return false;
			bool hasParameter = request.Length >= 2 && (request[0] == 0x01 || request[0] == 0x02 || request[0] == 0x05 || request[0] == 0x06 || request[0] == 0x09);
			return !hasParameter || (data.Length >= 2 && data[1] == request[1]);
		}

		private static bool IsHex(string text)
		{
			foreach (char c in text)
			{
				if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F')))
					return false;
			}
			return text.Length > 0;
		}

		#endregion

		#region Frame assembly

		/// <summary>
		/// The bytes of a multi-frame message collected so far.
		/// </summary>
		private sealed class FrameAssembly
		{
			private readonly EcuId ecu;
			private readonly int expectedLength;
			private readonly List<byte> data = new List<byte>();

			internal FrameAssembly(EcuId ecu, int expectedLength)
			{
				this.ecu = ecu;
				this.expectedLength = expectedLength;
			}

			/// <summary>
			/// The sequence number the next frame must carry (0 to F).
			/// </summary>
			internal int NextIndex { get; set; }

			internal bool IsComplete
			{
				get
				{
					return this.data.Count >= this.expectedLength;
				}
			}

			internal void Append(byte[] bytes, int start)
			{
				for (int i = start; i < bytes.Length; i++)
					this.data.Add(bytes[i]);
				this.NextIndex = (this.NextIndex + 1) & 0x0F;
			}

			internal EcuMessage ToMessage()
			{
				return new EcuMessage(this.ecu, this.data.GetRange(0, this.expectedLength).ToArray());
			}
		}

		#endregion
	}
}
