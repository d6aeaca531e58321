using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using WelmeBex.OBD2;
using Xunit;

namespace WelmeBex.Tests.OBD2
{
	/// <summary>
	/// The tests that use the app's one scan tool run one after the other.
	/// </summary>
	[CollectionDefinition("ScanTool")]
	public class ScanToolCollection
	{
	}

	/// <summary>
	/// Connecting the app's scan tool to an adapter on 127.0.0.1, and leaving it disconnected afterwards.
	/// </summary>
	public abstract class ScanToolTestBase : IDisposable
	{
		protected static readonly TimeSpan Patience = TimeSpan.FromSeconds(15);

		protected static ScanTool Tool
		{
			get
			{
				return ScanTool.Instance;
			}
		}

		/// <summary>
		/// Points the communication settings at an adapter on 127.0.0.1.
		/// </summary>
		protected static void PointAt(int port)
		{
			Tool.CommunicationSettings.Protocol = CommunicationProtocol.AUTO;
			Tool.CommunicationSettings.Port.IPAddress = "127.0.0.1";
			Tool.CommunicationSettings.Port.TcpPort = (uint)port;
		}

		/// <summary>
		/// Connects and waits for the outcome: null on success, else the failure.
		/// </summary>
		protected static Exception Connect(ConnectionSettings settings = null)
		{
			TaskCompletionSource<Exception> outcome = new TaskCompletionSource<Exception>();
			Tool.BeginConnect(true, (success, error) => outcome.TrySetResult(success ? null : error ?? new Exception("failed without a reason")), settings);
			Assert.True(outcome.Task.Wait(Patience), "The connection attempt did not end.");
			return outcome.Task.Result;
		}

		/// <summary>
		/// A port on 127.0.0.1 where nothing listens.
		/// </summary>
		protected internal static int ClosedPort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		public void Dispose()
		{
			Tool.Disconnect();
		}
	}
}
