// Part of the stand-in OBD-II adapter (a device stand-in): the command-line start.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace ObdAdapter
{
	/// <summary>Starts the adapter: <c>dotnet run --project stubs/ObdAdapter -- [port] [vin]</c> (default 35000).</summary>
	public static class Program
	{
		/// <summary>The port used when none is given.</summary>
		public const int DefaultPort = 35000;

		/// <summary>
		/// Listens on 127.0.0.1 until Ctrl+C, SIGTERM or the end of standard input (input from /dev/null, as for a
		/// background job, is not watched).
		/// </summary>
		public static int Main(string[] args)
		{
			int port = DefaultPort;
			if (args.Length > 2 || (args.Length > 0 && (!int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out port) || port > 65535))
				|| (args.Length > 1 && args[1].Length != 17))
			{
				Console.Error.WriteLine("usage: ObdAdapter [port] [vin]   (default " + DefaultPort + ", 0 picks a free port; the car's VIN has 17 characters)");
				return 2;
			}

			using (ManualResetEventSlim stop = new ManualResetEventSlim())
			using (AdapterServer server = AdapterServer.Start(port))
			{
				if (args.Length > 1)
					server.Car.Vin = args[1];
				Console.CancelKeyPress += (sender, e) =>
				{
					e.Cancel = true;
					stop.Set();
				};
				using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
				{
					context.Cancel = true;
					stop.Set();
				}))
				{
					if (!InputIsNull())
					{
						Thread input = new Thread(() =>
						{
							try
							{
								string line;
								while ((line = Console.In.ReadLine()) != null)
									InputCommands.Run(server.Car, line);
							}
							catch (IOException)
							{
							}
							stop.Set();
						});
						input.IsBackground = true;
						input.Start();
					}
					Console.WriteLine("ObdAdapter: ELM327-style OBD-II adapter stand-in listening on 127.0.0.1:" + server.Port + " (Ctrl+C or end of input stops it)");
					stop.Wait();
				}
			}
			return 0;
		}

		static bool InputIsNull()
		{
			try
			{
				return new FileInfo("/proc/self/fd/0").LinkTarget == "/dev/null";
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
