using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace WelmeBex.Tests.OBD2
{
	/// <summary>
	/// A one-connection adapter on 127.0.0.1 that answers each command line with what the script returns:
	/// the reply lines (the prompt is added), "" to stay silent, or null to close the connection.
	/// </summary>
	internal sealed class ScriptedAdapter : IDisposable
	{
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly Func<string, string> script;

		internal ScriptedAdapter(Func<string, string> script)
		{
			this.script = script;
			this.listener.Start();
			this.Port = ((IPEndPoint)this.listener.LocalEndpoint).Port;
			new Thread(this.Serve) { IsBackground = true }.Start();
		}

		internal int Port { get; }

		public void Dispose()
		{
			this.listener.Stop();
		}

		private void Serve()
		{
			try
			{
				using (TcpClient client = this.listener.AcceptTcpClient())
				{
					NetworkStream stream = client.GetStream();
					StringBuilder line = new StringBuilder();
					int b;
					while ((b = stream.ReadByte()) >= 0)
					{
						if (b != '\r')
						{
							line.Append((char)b);
							continue;
						}
						string reply = this.script(line.ToString());
						line.Clear();
						if (reply == null)
							return;
						if (reply.Length > 0)
						{
							byte[] bytes = Encoding.ASCII.GetBytes(reply + "\r\r>");
							stream.Write(bytes, 0, bytes.Length);
						}
					}
				}
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (System.IO.IOException)
			{
			}
		}
	}
}
