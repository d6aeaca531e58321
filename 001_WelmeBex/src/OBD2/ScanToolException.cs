using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A failure of the scan tool: a connection attempt that did not succeed, a lost link, a timeout, or an
	/// error the adapter reported for a request. <see cref="Reason"/> says which.
	/// </summary>
	public class ScanToolException : Exception
	{
		/// <summary>
		/// Creates the exception for a reason, with a message for the log.
		/// </summary>
		public ScanToolException(ConnectionFailureReason reason, string message)
			: this(reason, message, null)
		{
		}

		/// <summary>
		/// Creates the exception for a reason, with a message for the log and the exception that caused it.
		/// </summary>
		public ScanToolException(ConnectionFailureReason reason, string message, Exception innerException)
			: base(message, innerException)
		{
			this.Reason = reason;
		}

		/// <summary>
		/// Why the scan tool failed.
		/// </summary>
		public ConnectionFailureReason Reason { get; }
	}
}
