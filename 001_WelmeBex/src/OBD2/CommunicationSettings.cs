using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The scan tool's saved communication settings: the vehicle protocol to ask the adapter for, the Wi-Fi
	/// adapter's address and TCP port, and whether the adapter traffic is logged. They are kept as CSV
	/// (version 1: the columns Protocol, IPAddress, TcpPort, LogData).
	/// </summary>
	public sealed class CommunicationSettings
	{
		#region Constants

		/// <summary>
		/// The address used until one is saved: an adapter on this device, where the adapter stand-in listens.
		/// </summary>
		private const string DefaultIPAddress = "127.0.0.1";

		/// <summary>
		/// The TCP port ELM327-style Wi-Fi adapters listen on.
		/// </summary>
		private const uint DefaultTcpPort = 35000;

		private static readonly string[] csvColumns = { "Protocol", "IPAddress", "TcpPort", "LogData" };

		#endregion

		#region Initialization

		/// <summary>
		/// Creates the settings with their defaults: automatic protocol search, the adapter at
		/// 127.0.0.1:35000, no traffic log.
		/// </summary>
		public CommunicationSettings()
		{
			this.Protocol = CommunicationProtocol.AUTO;
			this.Port = new WiFiPortDescriptor { IPAddress = DefaultIPAddress, TcpPort = DefaultTcpPort };
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The protocol to ask the adapter for: AUTO (or Unknown) lets it search.
		/// </summary>
		public CommunicationProtocol Protocol { get; set; }

		/// <summary>
		/// The Wi-Fi adapter's address and TCP port.
		/// </summary>
		public WiFiPortDescriptor Port { get; }

		/// <summary>
		/// Whether every command sent to the adapter and every reply is written to the trace log.
		/// </summary>
		public bool LogData { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Writes the settings as CSV version 1: a line of column names when <paramref name="includeHeader"/> is
		/// true, then one line of values.
		/// </summary>
		public void WriteToStream(StreamWriter writer, bool includeHeader)
		{
			if (writer == null)
				throw new ArgumentNullException(nameof(writer));

			if (includeHeader)
				writer.WriteLine(string.Join(",", csvColumns));

			string[] values =
			{
				this.Protocol.ToString(),
				this.Port.IPAddress ?? string.Empty,
				this.Port.TcpPort.ToString(CultureInfo.InvariantCulture),
				this.LogData.ToString(CultureInfo.InvariantCulture)
			};
			List<string> fields = new List<string>();
			foreach (string value in values)
				fields.Add(QuoteCsv(value));
			writer.WriteLine(string.Join(",", fields));
			writer.Flush();
		}

		/// <summary>
		/// Reads settings written by <see cref="WriteToStream"/> (CSV version 1). <paramref name="hasHeader"/>
		/// says whether a line of column names comes first. Throws <see cref="InvalidDataException"/> when the
		/// text is not such settings.
		/// </summary>
		public static CommunicationSettings ReadFromCsvV1(StreamReader reader, bool hasHeader)
		{
			if (reader == null)
				throw new ArgumentNullException(nameof(reader));

			if (hasHeader)
			{
				string header = reader.ReadLine();
				if (header == null || !string.Equals(string.Join(",", SplitCsv(header)), string.Join(",", csvColumns), StringComparison.OrdinalIgnoreCase))
					throw new InvalidDataException("The communication settings have no CSV version 1 header.");
			}

			string line = reader.ReadLine();
			if (line == null)
				throw new InvalidDataException("The communication settings are empty.");

			List<string> fields = SplitCsv(line);
			if (fields.Count != csvColumns.Length)
				throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "The communication settings have {0} values instead of {1}.", fields.Count, csvColumns.Length));

			CommunicationProtocol protocol;
			uint tcpPort;
			bool logData;
			if (!Enum.TryParse(fields[0], false, out protocol) || !Enum.IsDefined(typeof(CommunicationProtocol), protocol))
				throw new InvalidDataException("Unknown protocol in the communication settings: " + fields[0]);
			if (!uint.TryParse(fields[2], NumberStyles.None, CultureInfo.InvariantCulture, out tcpPort) || tcpPort > 65535)
				throw new InvalidDataException("Invalid TCP port in the communication settings: " + fields[2]);
			if (!bool.TryParse(fields[3], out logData))
				throw new InvalidDataException("Invalid LogData value in the communication settings: " + fields[3]);

			CommunicationSettings settings = new CommunicationSettings();
			settings.Protocol = protocol;
			settings.Port.IPAddress = fields[1].Length > 0 ? fields[1] : null;
			settings.Port.TcpPort = tcpPort;
			settings.LogData = logData;
			return settings;
		}

		#endregion

		#region Private methods

		private static string QuoteCsv(string value)
		{
			if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
				return value;
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}

		private static List<string> SplitCsv(string line)
		{
			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else if (c == '"')
					{
						quoted = false;
					}
					else
					{
						field.Append(c);
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == ',')
				{
					fields.Add(field.ToString());
					field.Clear();
				}
				else
				{
					field.Append(c);
				}
			}
			if (quoted)
				throw new InvalidDataException("Unterminated quoted value in the communication settings.");
			fields.Add(field.ToString());
			return fields;
		}

		#endregion
	}
}
