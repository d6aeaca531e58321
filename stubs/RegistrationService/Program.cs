// Part of the stand-in of the vendor's web services (adapter registration, vehicle reports): the command-line start.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace RegistrationService
{
	/// <summary>Starts the service: <c>dotnet run --project stubs/RegistrationService -- [port] [file]</c> (default 8090).</summary>
	public static class Program
	{
		/// <summary>The port used when none is given.</summary>
		public const int DefaultPort = 8090;

		/// <summary>
		/// Listens on 127.0.0.1 until Ctrl+C or the end of standard input; prints each registration and vehicle report
		/// taken, and appends it to the file when one is given.
		/// </summary>
		public static int Main(string[] args)
		{
			int port = DefaultPort;
			if (args.Length > 3 || (args.Length > 0 && (!int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out port) || port > 65535)))
			{
				Console.Error.WriteLine("usage: RegistrationService [port] [file] [content folder]   (default port " + DefaultPort + ", 0 picks a free port)");
				return 2;
			}

			using (ManualResetEventSlim stop = new ManualResetEventSlim())
			using (RegistrationServer server = RegistrationServer.Start(port, args.Length > 1 && args[1].Length > 0 ? args[1] : null, Console.Out))
			{
				if (args.Length > 2)
					server.ContentDirectory = args[2];
				Console.CancelKeyPress += (sender, e) =>
				{
					e.Cancel = true;
					stop.Set();
				};
				Thread input = new Thread(() =>
				{
					try
					{
						while (Console.In.ReadLine() != null)
						{
						}
					}
					catch (IOException)
					{
					}
					stop.Set();
				});
				input.IsBackground = true;
				input.Start();
				Console.WriteLine("RegistrationService: registration and vehicle reporting service stand-in at " + server.Address + " (PUT " + RegistrationServer.MethodPath + ", " + RegistrationServer.ReportPath + ", GET " + RegistrationServer.ContentPath + "; Ctrl+C or end of input stops it)");
				stop.Wait();
			}
			return 0;
		}
	}
}
