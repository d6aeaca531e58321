// Part of the stand-in OBD-II adapter (a device stand-in): the ELM327-style command interpreter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ObdAdapter
{
	/// <summary>
	/// Interprets the ELM327 text protocol for one connection: AT commands change the adapter's settings, hex
	/// requests go to the car's engine ECU (header 7E8, ISO 15765-4 CAN 11/500) and come back formatted as the
	/// ELM327 prints them. Not thread-safe: one instance per connection.
	/// </summary>
	public sealed class Elm327
	{
		#region Constants

		/// <summary>The identification printed by ATZ, ATWS and ATI.</summary>
		public const string Version = "ELM327 v1.5";

		/// <summary>The description printed by AT@1.</summary>
		public const string Description = "OBD-II Wi-Fi Interpreter (stand-in)";

		/// <summary>The protocol the car speaks.</summary>
		const char CarProtocol = '6';

		/// <summary>The engine ECU's response header.</summary>
		const int EcuHeader = 0x7E8;

		static readonly string[] protocolNames =
		{
			"AUTO",
			"SAE J1850 PWM",
			"SAE J1850 VPW",
			"ISO 9141-2",
			"ISO 14230-4 (KWP 5BAUD)",
			"ISO 14230-4 (KWP FAST)",
			"ISO 15765-4 (CAN 11/500)",
			"ISO 15765-4 (CAN 29/500)",
			"ISO 15765-4 (CAN 11/250)",
			"ISO 15765-4 (CAN 29/250)",
			"SAE J1939 (CAN 29/250)",
			"USER1 (CAN 11/125)",
			"USER2 (CAN 11/50)",
		};

		#endregion

		#region Fields

		readonly Car car;
		bool echo;
		bool linefeeds;
		bool spaces;
		bool headers;
		bool autoFormat;
		bool flowControl;
		char protocol;
		bool automatic;
		bool protocolFound;
		int transmitHeader;
		string lastCommand;

		#endregion

		/// <summary>Creates the interpreter for a car, with the settings the adapter has after power-up (as after ATZ).</summary>
		public Elm327(Car car)
		{
			this.car = car ?? throw new ArgumentNullException(nameof(car));
			this.Reset();
		}

		/// <summary>The car the adapter is plugged into.</summary>
		public Car Car
		{
			get { return this.car; }
		}

		/// <summary>
		/// Executes one command line (without its '\r') and returns everything the adapter sends back: the echo
		/// (command and '\r', while echo is on), the reply lines each ending in '\r' ("\r\n" with ATL1), then an
		/// empty line and the prompt '>'. An empty command repeats the previous one.
		/// </summary>
		public string Execute(string command)
		{
			command = command ?? string.Empty;
			StringBuilder reply = new StringBuilder();
			if (this.echo)
				reply.Append(command).Append(this.LineEnd);

			StringBuilder compact = new StringBuilder();
			foreach (char c in command)
				if (c > ' ' && c < 0x7F)
					compact.Append(char.ToUpperInvariant(c));
			string text = compact.ToString();
			if (text.Length == 0)
			{
				if (this.lastCommand == null)
					return reply.Append('>').ToString();
				text = this.lastCommand;
			}
			this.lastCommand = text;

			List<string> lines = text.StartsWith("AT", StringComparison.Ordinal) ? this.ExecuteAt(text.Substring(2)) : this.ExecuteRequest(text);
			foreach (string line in lines)
				reply.Append(line).Append(this.LineEnd);
			return reply.Append(this.LineEnd).Append('>').ToString();
		}

		string LineEnd
		{
			get { return this.linefeeds ? "\r\n" : "\r"; }
		}

		/// <summary>Back to the power-up settings: echo on, linefeeds off, spaces on, headers off, automatic formatting on, protocol automatic.</summary>
		void Reset()
		{
			this.echo = true;
			this.linefeeds = false;
			this.spaces = true;
			this.headers = false;
			this.autoFormat = true;
			this.flowControl = true;
			this.protocol = '0';
			this.automatic = true;
			this.protocolFound = false;
			this.transmitHeader = 0x7DF;
		}

		#region AT commands

		List<string> ExecuteAt(string at)
		{
			switch (at)
			{
				case "Z":
				case "WS":
					this.Reset();
					return Lines(Version);
				case "I":
					return Lines(Version);
				case "@1":
					return Lines(Description);
				case "D":
					this.Reset();
					return Lines("OK");
				case "E0":
				case "E1":
					this.echo = at[1] == '1';
					return Lines("OK");
				case "L0":
				case "L1":
					this.linefeeds = at[1] == '1';
					return Lines("OK");
				case "S0":
				case "S1":
					this.spaces = at[1] == '1';
					return Lines("OK");
				case "H0":
				case "H1":
					this.headers = at[1] == '1';
					return Lines("OK");
				case "CAF0":
				case "CAF1":
					this.autoFormat = at[3] == '1';
					return Lines("OK");
				case "CFC0":
				case "CFC1":
					this.flowControl = at[3] == '1';
					return Lines("OK");
				case "M0":
				case "M1":
				case "AT0":
				case "AT1":
				case "AT2":
				case "AL":
				case "NL":
				case "PC":
					return Lines("OK");
				case "DP":
					return Lines(this.DescribeProtocol());
				case "DPN":
					return Lines((this.automatic ? "A" : string.Empty) + this.CurrentProtocol());
				case "RV":
					double volts = this.car.Read().ModuleVoltage - 0.1;
					return Lines(volts.ToString("0.0", CultureInfo.InvariantCulture) + "V");
			}
			if (at.StartsWith("SP", StringComparison.Ordinal) || at.StartsWith("TP", StringComparison.Ordinal))
				return this.SetProtocol(at.Substring(2));
			if (at.StartsWith("ST", StringComparison.Ordinal) && at.Length == 4 && IsHex(at.Substring(2)))
				return Lines("OK");
			if (at.StartsWith("SH", StringComparison.Ordinal) && (at.Length == 5 || at.Length == 8 || at.Length == 10) && IsHex(at.Substring(2)))
			{
				// An 11-bit CAN protocol uses the last three digits.
				this.transmitHeader = Convert.ToInt32(at.Substring(at.Length - 3), 16) & 0x7FF;
				return Lines("OK");
			}
			return Lines("?");
		}

		/// <summary>ATSP / ATTP: "0" automatic, "1".."C" that protocol, "A" then "1".."C" automatic starting with that protocol.</summary>
		List<string> SetProtocol(string value)
		{
			bool automatic;
			char number;
			if (value.Length == 1 && IsProtocol(value[0]))
			{
				automatic = value[0] == '0';
				number = value[0];
			}
			else if (value.Length == 2 && value[0] == 'A' && IsProtocol(value[1]) && value[1] != '0')
			{
				automatic = true;
				number = value[1];
			}
			else
			{
				return Lines("?");
			}
			this.automatic = automatic;
			this.protocol = number;
			this.protocolFound = false;
			return Lines("OK");
		}

		static bool IsProtocol(char c)
		{
			return (c >= '0' && c <= '9') || (c >= 'A' && c <= 'C');
		}

		/// <summary>The protocol in use: the car's once an automatic search found it, else the one set (the one to try first, or 0).</summary>
		char CurrentProtocol()
		{
			return this.automatic && this.protocolFound ? CarProtocol : this.protocol;
		}

		string DescribeProtocol()
		{
			char current = this.CurrentProtocol();
			string name = protocolNames[Convert.ToInt32(current.ToString(), 16)];
			return this.automatic && current != '0' ? "AUTO, " + name : name;
		}

		#endregion

		#region OBD requests

		List<string> ExecuteRequest(string hex)
		{
			if (hex.Length < 2 || !IsHex(hex))
				return Lines("?");
			// An odd digit at the end is the number of responses to wait for.
			if (hex.Length % 2 == 1)
				hex = hex.Substring(0, hex.Length - 1);
			byte[] request = new byte[hex.Length / 2];
			for (int i = 0; i < request.Length; i++)
				request[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
			if (request.Length > (this.autoFormat ? 7 : 8))
				return Lines("?");

			List<string> lines = new List<string>();
			if (this.automatic && !this.protocolFound)
			{
				lines.Add("SEARCHING...");
				this.protocolFound = true;
			}
			switch (this.CurrentProtocol())
			{
				case CarProtocol:
					break;
				case '1':
				case '2':
					lines.Add("NO DATA");
					return lines;
				case '3':
				case '4':
				case '5':
					lines.Add("BUS INIT: ...ERROR");
					return lines;
				default:
					lines.Add("CAN ERROR");
					return lines;
			}

			byte[] payload = request;
			if (!this.autoFormat)
			{
				// Without automatic formatting the bytes are the raw frame: the PCI length byte comes first.
				if (request[0] == 0 || request[0] != request.Length - 1)
					payload = null;
				else
					payload = new ArraySegment<byte>(request, 1, request.Length - 1).ToArray();
			}
			byte[] response = null;
			if (payload != null && (this.transmitHeader == 0x7DF || this.transmitHeader == 0x7E0))
				response = this.car.Respond(payload);
			if (response == null)
			{
				lines.Add("NO DATA");
				return lines;
			}
			lines.AddRange(this.FormatResponse(response));
			return lines;
		}

		/// <summary>
		/// Splits a response into ISO-TP frames and prints them as the ELM327 does: one line for a single frame;
		/// for several frames, with headers off and automatic formatting on, a byte-count line ("014") then
		/// numbered lines ("0: ...", "1: ..."); with headers on, each frame with its header and PCI bytes.
		/// </summary>
		List<string> FormatResponse(byte[] payload)
		{
			List<byte[]> frames = new List<byte[]>();
			if (payload.Length <= 7)
			{
				byte[] frame = new byte[payload.Length + 1];
				frame[0] = (byte)payload.Length;
				payload.CopyTo(frame, 1);
				frames.Add(frame);
			}
			else
			{
				byte[] first = new byte[8];
				first[0] = (byte)(0x10 | (payload.Length >> 8));
				first[1] = (byte)payload.Length;
				Array.Copy(payload, 0, first, 2, 6);
				frames.Add(first);
				for (int offset = 6, sequence = 1; offset < payload.Length && this.flowControl; offset += 7, sequence++)
				{
					byte[] next = new byte[8];
					next[0] = (byte)(0x20 | (sequence & 0x0F));
					Array.Copy(payload, offset, next, 1, Math.Min(7, payload.Length - offset));
					frames.Add(next);
				}
			}

			string header = this.headers ? EcuHeader.ToString("X3") + (this.spaces ? " " : string.Empty) : string.Empty;
			List<string> lines = new List<string>();
			if (!this.autoFormat)
			{
				// Raw frames: all eight data bytes, padding included.
				foreach (byte[] frame in frames)
				{
					byte[] full = new byte[8];
					frame.CopyTo(full, 0);
					lines.Add(header + this.Hex(full, 0, 8));
				}
				return lines;
			}
			if (frames.Count == 1 && payload.Length <= 7)
			{
				byte[] frame = frames[0];
				lines.Add(this.headers ? header + this.Hex(frame, 0, frame.Length) : this.Hex(frame, 1, frame.Length - 1));
				return lines;
			}
			if (this.headers)
			{
				foreach (byte[] frame in frames)
					lines.Add(header + this.Hex(frame, 0, frame.Length));
				return lines;
			}
			lines.Add(payload.Length.ToString("X3"));
			string separator = this.spaces ? " " : string.Empty;
			for (int i = 0; i < frames.Count; i++)
			{
				int skip = i == 0 ? 2 : 1;
				lines.Add((i & 0x0F).ToString("X") + ":" + separator + this.Hex(frames[i], skip, frames[i].Length - skip));
			}
			return lines;
		}

		#endregion

		#region Helpers

		string Hex(byte[] bytes, int start, int count)
		{
			StringBuilder text = new StringBuilder();
			for (int i = start; i < start + count; i++)
			{
				if (i > start && this.spaces)
					text.Append(' ');
				text.Append(bytes[i].ToString("X2"));
			}
			return text.ToString();
		}

		static bool IsHex(string text)
		{
			foreach (char c in text)
				if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F')))
					return false;
			return true;
		}

		static List<string> Lines(string line)
		{
			return new List<string> { line };
		}

		#endregion
	}
}
