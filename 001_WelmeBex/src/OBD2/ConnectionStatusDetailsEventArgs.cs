using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// The connection details after a change of status (<see cref="ScanTool.ConnectionDetailsChanged"/>).
	/// </summary>
	public sealed class ConnectionStatusDetailsEventArgs : EventArgs
	{
		internal ConnectionStatusDetailsEventArgs(ConnectionStatusDetails connectionStatusDetails)
		{
			this.ConnectionStatusDetails = connectionStatusDetails;
		}

		/// <summary>
		/// The details after the change.
		/// </summary>
		public ConnectionStatusDetails ConnectionStatusDetails { get; }

		/// <summary>
		/// The status after the change.
		/// </summary>
		public ConnectionStatus Status
		{
			get
			{
				return this.ConnectionStatusDetails.ConnectionStatus;
			}
		}

		/// <summary>
		/// The status after the change as a readiness: the further the connection has come, the greater.
		/// </summary>
		public ConnectionStatus ConnectionReadyState
		{
			get
			{
				return this.Status;
			}
		}
	}
}
