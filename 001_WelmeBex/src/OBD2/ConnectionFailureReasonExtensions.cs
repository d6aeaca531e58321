using System;
using System.IO;
using System.Net.Sockets;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// Turns the exceptions a connection attempt or a request ends with into a <see cref="ConnectionFailureReason"/>.
	/// </summary>
	public static class ConnectionFailureReasonExtensions
	{
		/// <summary>
		/// The reason behind an exception: a <see cref="ScanToolException"/> carries its own; socket errors,
		/// timeouts, cancellations and broken streams are mapped; anything else is Unknown, and no exception is None.
		/// </summary>
		public static ConnectionFailureReason FromException(Exception exception)
		{
			if (exception == null)
				return ConnectionFailureReason.None;

			ScanToolException scanToolException = exception as ScanToolException;
			if (scanToolException != null)
				return scanToolException.Reason;

			SocketException socketException = exception as SocketException;
			if (socketException != null)
				return FromSocketError(socketException.SocketErrorCode);

			if (exception is TimeoutException)
				return ConnectionFailureReason.Timeout;

			if (exception is OperationCanceledException)
				return ConnectionFailureReason.Canceled;

			AggregateException aggregateException = exception as AggregateException;
			if (aggregateException != null && aggregateException.InnerExceptions.Count == 1)
				return FromException(aggregateException.InnerException);

			if (exception is IOException || exception is ObjectDisposedException)
				return exception.InnerException != null ? FromException(exception.InnerException) : ConnectionFailureReason.ConnectionLost;

			return ConnectionFailureReason.Unknown;
		}

		private static ConnectionFailureReason FromSocketError(SocketError error)
		{
			switch (error)
			{
				case SocketError.ConnectionRefused:
				case SocketError.HostNotFound:
				case SocketError.HostUnreachable:
				case SocketError.NetworkUnreachable:
				case SocketError.NetworkDown:
				case SocketError.AddressNotAvailable:
				case SocketError.NoData:
				case SocketError.TryAgain:
					return ConnectionFailureReason.AdapterNotFound;
				case SocketError.TimedOut:
					return ConnectionFailureReason.Timeout;
				case SocketError.ConnectionReset:
				case SocketError.ConnectionAborted:
				case SocketError.Shutdown:
				case SocketError.NotConnected:
					return ConnectionFailureReason.ConnectionLost;
				case SocketError.OperationAborted:
					return ConnectionFailureReason.Canceled;
				default:
					return ConnectionFailureReason.Unknown;
			}
		}
	}
}
