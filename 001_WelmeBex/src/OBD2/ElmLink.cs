using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The TCP link to an ELM327-style Wi-Fi adapter. Commands are sent one at a time, each ending in a carriage
	/// return; the reply is everything the adapter prints up to its '>' prompt. A reader thread collects what
	/// arrives; when the adapter closes the link or the socket fails, the waiting command fails with
	/// <see cref="ConnectionFailureReason.ConnectionLost"/> and the owner is told once.
	/// </summary>
	internal sealed class ElmLink : IDisposable
	{
		#region Constants

		/// <summary>
		/// How long a command waits for the prompt of an earlier command that timed out, before it is sent.
		/// </summary>
		private const int LatePromptWaitMilliseconds = 1000;

		#endregion

		#region Private fields

		private readonly TcpClient client;
		private readonly NetworkStream stream;
		private readonly Action<ElmLink, ScanToolException> lost;
		private readonly object exchangeGate = new object();
		private readonly object sync = new object();
		private readonly StringBuilder received = new StringBuilder();
		private TaskCompletionSource<string> pendingReply;
		private bool awaitingLatePrompt;
		private bool closing;
		private ScanToolException end;

		#endregion

		#region Initialization

		private ElmLink(TcpClient client, Action<ElmLink, ScanToolException> lost)
		{
			this.client = client;
			this.stream = client.GetStream();
			this.lost = lost;
			Thread reader = new Thread(this.ReadLoop);
			reader.IsBackground = true;
			reader.Name = "Scan tool link";
			reader.Start();
		}

		/// <summary>
		/// Opens the link to the adapter at a host and TCP port. <paramref name="lost"/> is called (on the
		/// thread that notices) when the link breaks without the owner having closed it.
		/// </summary>
		internal static ElmLink Open(string host, int port, TimeSpan timeout, CancellationToken cancellation, Action<ElmLink, ScanToolException> lost)
		{
			TcpClient client = new TcpClient();
			try
			{
				using (CancellationTokenSource limit = CancellationTokenSource.CreateLinkedTokenSource(cancellation))
				{
					limit.CancelAfter(timeout);
					client.ConnectAsync(host, port, limit.Token).AsTask().GetAwaiter().GetResult();
				}
				client.NoDelay = true;
				return new ElmLink(client, lost);
			}
			catch (OperationCanceledException)
			{
				client.Dispose();
				if (cancellation.IsCancellationRequested)
					throw new ScanToolException(ConnectionFailureReason.Canceled, "The connection attempt was canceled.");
				throw new ScanToolException(ConnectionFailureReason.Timeout, string.Format(CultureInfo.InvariantCulture,
					"The adapter at {0}:{1} did not accept the connection within {2} ms.", host, port, (int)timeout.TotalMilliseconds));
			}
			catch (SocketException ex)
			{
				client.Dispose();
				throw new ScanToolException(ConnectionFailureReasonExtensions.FromException(ex), string.Format(CultureInfo.InvariantCulture,
					"No adapter could be reached at {0}:{1} ({2}).", host, port, ex.Message), ex);
			}
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Sends a command and returns the adapter's reply (without the prompt). Throws a
		/// <see cref="ScanToolException"/>: Timeout when no prompt comes in time, Canceled when
		/// <paramref name="cancellation"/> is canceled or the link was closed, ConnectionLost when the link broke.
		/// </summary>
		internal string Exchange(string command, TimeSpan timeout, CancellationToken cancellation)
		{
			lock (this.exchangeGate)
			{
				TaskCompletionSource<string> reply = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
				lock (this.sync)
				{
					// The prompt of a command that timed out may still come: wait for it (briefly) so it is not
					// taken for this command's.
					if (this.awaitingLatePrompt && this.end == null)
						Monitor.Wait(this.sync, LatePromptWaitMilliseconds);
					if (this.end != null)
						throw this.EndException();
					this.awaitingLatePrompt = false;
					this.received.Clear();
					this.pendingReply = reply;
				}

				try
				{
					byte[] bytes = Encoding.ASCII.GetBytes(command + "\r");
					this.stream.Write(bytes, 0, bytes.Length);
				}
				catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException || ex is InvalidOperationException)
				{
					this.Abandon(reply, false);
					this.Finish(ex);
					throw this.EndException();
				}

				bool answered;
				try
				{
					answered = reply.Task.Wait((int)Math.Min(int.MaxValue, timeout.TotalMilliseconds), cancellation);
				}
				catch (OperationCanceledException)
				{
					this.Abandon(reply, true);
					throw new ScanToolException(ConnectionFailureReason.Canceled, "The request " + command + " was canceled.");
				}
				catch (AggregateException)
				{
					throw this.EndException();
				}

				if (!answered)
				{
					this.Abandon(reply, true);
					throw new ScanToolException(ConnectionFailureReason.Timeout, string.Format(CultureInfo.InvariantCulture,
						"The adapter did not answer {0} within {1} ms.", command, (int)timeout.TotalMilliseconds));
				}
				return reply.Task.Result;
			}
		}

		/// <summary>
		/// Closes the link; a command waiting for its reply fails with Canceled. The owner is not told of a
		/// loss.
		/// </summary>
		public void Dispose()
		{
			lock (this.sync)
			{
				this.closing = true;
			}
			this.client.Close();
			this.Finish(null);
		}

		#endregion

		#region Private methods

		private void ReadLoop()
		{
			byte[] buffer = new byte[4096];
			Exception failure = null;
			try
			{
				while (true)
				{
					int count = this.stream.Read(buffer, 0, buffer.Length);
					if (count <= 0)
						break;
					lock (this.sync)
					{
						for (int i = 0; i < count; i++)
						{
							char c = (char)buffer[i];
							if (c == '>')
								this.PromptReceived();
							else if (c != '\0')
								this.received.Append(c);
						}
					}
				}
			}
			catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException || ex is InvalidOperationException)
			{
				failure = ex;
			}
			this.Finish(failure);
		}

		/// <summary>
		/// A new exception telling how the link ended (each failing command gets its own).
		/// </summary>
		private ScanToolException EndException()
		{
			lock (this.sync)
			{
				return new ScanToolException(this.end.Reason, this.end.Message, this.end.InnerException);
			}
		}

		/// <summary>
		/// Hands what arrived before the prompt to the waiting command (called with the lock held).
		/// </summary>
		private void PromptReceived()
		{
			string text = this.received.ToString();
			this.received.Clear();
			TaskCompletionSource<string> reply = this.pendingReply;
			this.pendingReply = null;
			if (reply != null)
			{
				reply.TrySetResult(text);
			}
			else if (this.awaitingLatePrompt)
			{
				this.awaitingLatePrompt = false;
				Monitor.PulseAll(this.sync);
			}
		}

		/// <summary>
		/// Stops waiting for a reply; when <paramref name="promptMayCome"/>, the prompt that may still come
		/// for it is dropped.
		/// </summary>
		private void Abandon(TaskCompletionSource<string> reply, bool promptMayCome)
		{
			lock (this.sync)
			{
				if (this.pendingReply == reply)
				{
					this.pendingReply = null;
					this.awaitingLatePrompt = promptMayCome;
				}
			}
		}

		/// <summary>
		/// Ends the link once: fails the waiting command, closes the socket, and tells the owner of a loss
		/// when the link was not being closed.
		/// </summary>
		private void Finish(Exception failure)
		{
			TaskCompletionSource<string> reply;
			bool reportLoss;
			lock (this.sync)
			{
				if (this.end != null)
					return;
				reportLoss = !this.closing;
				this.end = this.closing
					? new ScanToolException(ConnectionFailureReason.Canceled, "The connection to the adapter was closed.")
					: new ScanToolException(ConnectionFailureReason.ConnectionLost, "The connection to the adapter was lost.", failure);
				reply = this.pendingReply;
				this.pendingReply = null;
				Monitor.PulseAll(this.sync);
			}

			if (reply != null)
				reply.TrySetException(this.end);
			this.client.Close();
			if (reportLoss && this.lost != null)
				this.lost(this, this.end);
		}

		#endregion
	}
}
