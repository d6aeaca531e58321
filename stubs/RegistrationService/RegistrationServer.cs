// Part of the stand-in of the vendor's web services (adapter registration, vehicle reports): the HTTP server on 127.0.0.1 that takes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using WelmeBex.WebServices.OBDLink;
using WelmeBex.WebServices.VehicleReportingv2;

namespace RegistrationService
{
	/// <summary>
	/// A registration and vehicle reporting service on 127.0.0.1: a PUT of an adapter registration (XML of an
	/// <see cref="OBDLinkiOSRegistration"/>) to <see cref="MethodPath"/>, or of a vehicle report (XML of a
	/// <see cref="VehicleReport"/>) to <see cref="ReportPath"/>, is kept and answered 200; a body that is not what
	/// the path takes gets 400, another path 404, another method 405. One request per connection.
	/// </summary>
	public sealed partial class RegistrationServer : IDisposable
	{
		#region Fields

		/// <summary>The path of the register method.</summary>
		public const string MethodPath = "/" + nameof(IOBDLinkRegistrationService.RegisterDeviceiOS);

		/// <summary>The path of the vehicle report method.</summary>
		public const string ReportPath = "/" + nameof(VehicleReport);

		const int MaxHeaderLength = 8192;
		const int MaxBodyLength = 65536;
		const int ReadTimeoutMilliseconds = 5000;

		static readonly XmlSerializer serializer = new XmlSerializer(typeof(OBDLinkiOSRegistration));
		static readonly XmlSerializer reportSerializer = new XmlSerializer(typeof(VehicleReport));

		readonly TcpListener listener;
		readonly string filePath;
		readonly TextWriter output;
		readonly object sync = new object();
		readonly List<OBDLinkiOSRegistration> received = new List<OBDLinkiOSRegistration>();
		readonly List<VehicleReport> receivedReports = new List<VehicleReport>();

		#endregion

		#region Construction

		RegistrationServer(int port, string filePath, TextWriter output)
		{
			this.filePath = filePath;
			this.output = output;
			this.listener = new TcpListener(IPAddress.Loopback, port);
			this.listener.Start();
			this.Port = ((IPEndPoint)this.listener.LocalEndpoint).Port;
			new Thread(this.AcceptLoop) { IsBackground = true, Name = "RegistrationService accept" }.Start();
		}

		/// <summary>Starts the service on 127.0.0.1 at the port (0 picks a free port); it only keeps what it takes.</summary>
		public static RegistrationServer Start(int port)
		{
			return Start(port, null, null);
		}

		/// <summary>
		/// Starts the service on 127.0.0.1 at the port (0 picks a free port); each registration taken is appended to
		/// the file (when given) as its XML on one line, and described on output (when given).
		/// </summary>
		public static RegistrationServer Start(int port, string filePath, TextWriter output)
		{
			return new RegistrationServer(port, filePath, output);
		}

		#endregion

		#region Properties

		/// <summary>The port the service listens on (on 127.0.0.1).</summary>
		public int Port { get; }

		/// <summary>The service's web address, for the app's registration service setting.</summary>
		public string Address
		{
			get { return "http://127.0.0.1:" + this.Port.ToString(CultureInfo.InvariantCulture) + "/"; }
		}

		/// <summary>The registrations taken so far, oldest first.</summary>
		public IReadOnlyList<OBDLinkiOSRegistration> Received
		{
			get
			{
				lock (this.sync)
				{
					return this.received.ToArray();
				}
			}
		}

		/// <summary>The vehicle reports taken so far, oldest first.</summary>
		public IReadOnlyList<VehicleReport> ReceivedReports
		{
			get
			{
				lock (this.sync)
				{
					return this.receivedReports.ToArray();
				}
			}
		}

		/// <summary>Stops listening.</summary>
		public void Dispose()
		{
			this.listener.Stop();
		}

		#endregion

		#region Requests

		void AcceptLoop()
		{
			try
			{
				while (true)
				{
					TcpClient client = this.listener.AcceptTcpClient();
					Task.Run(() => this.Serve(client));
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = ReadTimeoutMilliseconds;
					int status = this.Handle(stream);
					if (status == Answered)
						return;
					string reason = status == 200 ? "OK" : status == 400 ? "Bad Request" : status == 404 ? "Not Found" : status == 405 ? "Method Not Allowed" : status == 411 ? "Length Required" : "Payload Too Large";
					byte[] answer = Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "HTTP/1.1 {0} {1}\r\nContent-Length: 0\r\nConnection: close\r\n\r\n", status, reason));
					stream.Write(answer, 0, answer.Length);
				}
				catch (IOException)
				{
				}
				catch (SocketException)
				{
				}
			}
		}

		/// <summary>Reads one request and takes the registration or report in it; the status code to answer.</summary>
		int Handle(Stream stream)
		{
			string[] head = ReadHead(stream).Split(new[] { "\r\n" }, StringSplitOptions.None);
			string[] requestLine = head[0].Split(' ');
			if (requestLine.Length != 3)
				return 400;

			int length = -1;
			for (int i = 1; i < head.Length; i++)
			{
				int colon = head[i].IndexOf(':');
				if (colon > 0 && head[i].Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase)
					&& !int.TryParse(head[i].Substring(colon + 1).Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out length))
					return 400;
			}
			if (requestLine[1].StartsWith(ContentPath, StringComparison.Ordinal) && requestLine[0] != "PUT")
				return this.ServeContent(stream, requestLine[0], requestLine[1].Substring(ContentPath.Length));
			XmlSerializer bodySerializer = requestLine[1] == MethodPath ? serializer : requestLine[1] == ReportPath ? reportSerializer : null;
			if (bodySerializer == null)
				return 404;
			if (requestLine[0] != "PUT")
				return 405;
			if (length < 0)
				return 411;
			if (length > MaxBodyLength)
				return 413;

			byte[] body = new byte[length];
			int read = 0;
			while (read < length)
			{
				int count = stream.Read(body, read, length - read);
				if (count == 0)
					return 400;
				read += count;
			}

			object taken;
			try
			{
				using (XmlReader reader = XmlReader.Create(new MemoryStream(body), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
				{
					taken = bodySerializer.Deserialize(reader);
				}
			}
			catch (InvalidOperationException)
			{
				return 400;
			}
			catch (XmlException)
			{
				return 400;
			}
			OBDLinkiOSRegistration registration = taken as OBDLinkiOSRegistration;
			VehicleReport report = taken as VehicleReport;
			if (registration == null && (report == null || report.Vehicle == null))
				return 400;

			lock (this.sync)
			{
				if (registration != null)
					this.received.Add(registration);
				else
					this.receivedReports.Add(report);
				if (this.filePath != null)
					File.AppendAllText(this.filePath, Encoding.UTF8.GetString(body).Replace("\r", string.Empty).Replace("\n", string.Empty) + Environment.NewLine);
				if (this.output != null && registration != null)
				{
					iOSBuildInformation build = registration.Build ?? new iOSBuildInformation();
					this.output.WriteLine("Registered: {0} (firmware {1}, {2}) from {3} {4} {5}", registration.DeviceName, registration.FirmwareId, registration.DeviceSummary, build.Model, build.SystemName, build.SystemVersion);
				}
				else if (this.output != null)
				{
					Vehicle vehicle = report.Vehicle;
					ReportInformation information = report.ReportInformation ?? new ReportInformation();
					List<SupportedItemBitmap> bitmaps = report.SupportedItems ?? new List<SupportedItemBitmap>();
					this.output.WriteLine("Vehicle report: VIN {0} ({1} {2} {3} {4}), protocol {5}, OBD standard {6}, {7} supported-item bitmaps from ECU {8}; fingerprint {9}; from {10} {11} on {12} with {13}",
						vehicle.Vin, vehicle.Year, vehicle.Make, vehicle.Model, vehicle.Option, vehicle.OBDProtocol, vehicle.OBDStandard, bitmaps.Count,
						string.Join(", ", bitmaps.Select(b => b.Ecu).Distinct()), vehicle.Fingerprint, information.ReportingApplication, information.ApplicationVersion,
						information.ReportingPlatform, information.ReportingAdapter);
				}
			}
			return 200;
		}

		/// <summary>The request line and headers, up to the empty line.</summary>
		static string ReadHead(Stream stream)
		{
			StringBuilder head = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0)
			{
				head.Append((char)b);
				if (head.Length >= 4 && head[head.Length - 1] == '\n' && head[head.Length - 2] == '\r' && head[head.Length - 3] == '\n' && head[head.Length - 4] == '\r')
					return head.ToString(0, head.Length - 4);
				if (head.Length > MaxHeaderLength)
					break;
			}
			throw new IOException("The request ended before its headers did.");
		}

		#endregion
	}
}
