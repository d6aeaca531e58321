// Part of the stand-in OBD-II adapter (a device stand-in): the TCP server on 127.0.0.1 that plays a Wi-Fi adapter.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ObdAdapter
{
	/// <summary>
	/// An ELM327-style Wi-Fi OBD-II adapter on 127.0.0.1, plugged into one <see cref="ObdAdapter.Car"/>. Each TCP
	/// connection gets its own interpreter with power-up settings; every connection talks to the same car.
	/// </summary>
	public sealed class AdapterServer : IDisposable
	{
		#region Fields

		const int MaxLineLength = 256;

		readonly TcpListener listener;
		readonly Thread acceptThread;
		readonly object sync = new object();
		readonly List<TcpClient> clients = new List<TcpClient>();
		bool disposed;

		#endregion

		#region Construction

		AdapterServer(int port, Car car)
		{
			this.Car = car;
			this.listener = new TcpListener(IPAddress.Loopback, port);
			this.listener.Start();
			this.Port = ((IPEndPoint)this.listener.LocalEndpoint).Port;
			this.acceptThread = new Thread(this.AcceptLoop) { IsBackground = true, Name = "ObdAdapter accept" };
			this.acceptThread.Start();
		}

		/// <summary>Starts an adapter with a new car, listening on 127.0.0.1 at the port (0 picks a free port).</summary>
		public static AdapterServer Start(int port)
		{
			return Start(port, new Car());
		}

		/// <summary>Starts an adapter plugged into the given car, listening on 127.0.0.1 at the port (0 picks a free port).</summary>
		public static AdapterServer Start(int port, Car car)
		{
			return new AdapterServer(port, car ?? throw new ArgumentNullException(nameof(car)));
		}

		#endregion

		#region Properties

		/// <summary>The port the adapter listens on (on 127.0.0.1).</summary>
		public int Port { get; }

		/// <summary>The car the adapter is plugged into: read or change its state from a test.</summary>
		public Car Car { get; }

		#endregion

		#region Stopping

		/// <summary>Stops listening and closes every open connection (the app sees the connection drop).</summary>
		public void Dispose()
		{
			TcpClient[] open;
			lock (this.sync)
			{
				if (this.disposed)
					return;
				this.disposed = true;
				open = this.clients.ToArray();
				this.clients.Clear();
			}
			this.listener.Stop();
			foreach (TcpClient client in open)
				client.Close();
			this.acceptThread.Join(TimeSpan.FromSeconds(5));
		}

		#endregion

		#region Serving

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = this.listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				catch (InvalidOperationException)
				{
					return;
				}
				lock (this.sync)
				{
					if (this.disposed)
					{
						client.Close();
						return;
					}
					this.clients.Add(client);
				}
				new Thread(() => this.Serve(client)) { IsBackground = true, Name = "ObdAdapter client" }.Start();
			}
		}

		/// <summary>Reads command lines ending in '\r' (other control characters are ignored) and writes each reply.</summary>
		void Serve(TcpClient client)
		{
			Elm327 elm = new Elm327(this.Car);
			StringBuilder line = new StringBuilder();
			byte[] buffer = new byte[1024];
			try
			{
				client.NoDelay = true;
				NetworkStream stream = client.GetStream();
				while (true)
				{
					int count = stream.Read(buffer, 0, buffer.Length);
					if (count <= 0)
						break;
					for (int i = 0; i < count; i++)
					{
						char c = (char)buffer[i];
						if (c == '\r')
						{
							byte[] reply = Encoding.ASCII.GetBytes(elm.Execute(line.ToString()));
							stream.Write(reply, 0, reply.Length);
							line.Clear();
						}
						else if (c >= ' ' && c < 0x7F && line.Length < MaxLineLength)
						{
							line.Append(c);
						}
					}
				}
			}
			catch (IOException)
			{
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (InvalidOperationException)
			{
			}
			finally
			{
				lock (this.sync)
					this.clients.Remove(client);
				client.Close();
			}
		}

		#endregion
	}
}
