using System;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A change of the scan tool connection (<see cref="ScanTool.ConnectionChanged"/>).
	/// </summary>
	public sealed class ConnectionStateEventArgs : EventArgs
	{
		internal ConnectionStateEventArgs(ConnectionStatus status)
		{
			this.Status = status;
		}

		/// <summary>
		/// The connection's status after the change.
		/// </summary>
		public ConnectionStatus Status { get; }

		/// <summary>
		/// The coarse link state after the change: PortDisconnected, Connecting (opening the link, setting
		/// up the adapter, searching the vehicle) or Connected (the vehicle answers).
		/// </summary>
		public ConnectionState CurrentConnectionState
		{
			get
			{
				switch (this.Status)
				{
					case ConnectionStatus.Connecting:
					case ConnectionStatus.WorkingToConnect:
						return ConnectionState.Connecting;
					case ConnectionStatus.Connected:
					case ConnectionStatus.UpAndRunning:
						return ConnectionState.Connected;
					default:
						return ConnectionState.PortDisconnected;
				}
			}
		}

		/// <summary>
		/// Whether the adapter and the vehicle are connected after the change.
		/// </summary>
		public bool IsConnected
		{
			get
			{
				return this.CurrentConnectionState == ConnectionState.Connected;
			}
		}

		/// <summary>
		/// The same as <see cref="IsConnected"/>: true while the adapter and the vehicle are connected.
		/// </summary>
		public bool CurrentState
		{
			get
			{
				return this.IsConnected;
			}
		}
	}
}
