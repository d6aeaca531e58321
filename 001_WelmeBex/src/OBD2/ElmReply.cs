using System.Collections.Generic;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The adapter's reply to one OBD-II request, parsed: the ECU messages that answer the request, and the
	/// adapter's error line when it printed one.
	/// </summary>
	internal sealed class ElmReply
	{
		internal ElmReply(IList<EcuMessage> messages, string error, bool searched)
		{
			this.Messages = messages;
			this.Error = error;
			this.Searched = searched;
		}

		/// <summary>
		/// The messages that answer the request (positive or refusals), in the order they arrived.
		/// </summary>
		internal IList<EcuMessage> Messages { get; }

		/// <summary>
		/// The adapter's error line ("NO DATA", "UNABLE TO CONNECT", "CAN ERROR", "?", ...); null when none.
		/// When no message answers the request this is never null.
		/// </summary>
		internal string Error { get; }

		/// <summary>
		/// Whether the adapter searched for the protocol first ("SEARCHING...").
		/// </summary>
		internal bool Searched { get; }

		/// <summary>
		/// The failure to report when no message answers the request: <see cref="NoDataException"/> for
		/// "NO DATA", otherwise a <see cref="ScanToolException"/> with the reason the error line gives.
		/// </summary>
		internal ScanToolException ToException(string request)
		{
			string error = this.Error ?? "NO DATA";
			string message = "The adapter answered " + request + " with " + error + ".";
			if (error == "NO DATA")
				return new NoDataException(message);
			if (error == "UNABLE TO CONNECT")
				return new ScanToolException(ConnectionFailureReason.VehicleNotResponding, message);
			if (error == "?")
				return new ScanToolException(ConnectionFailureReason.AdapterNotResponding, "The adapter did not understand " + request + ".");
			if (error == "STOPPED")
				return new ScanToolException(ConnectionFailureReason.Canceled, message);
			return new ScanToolException(ConnectionFailureReason.BusError, message);
		}
	}
}
