/*
 * Defines event argument types that each carry one read-only new value: a bool, a connection mode,
 * or an interface communication type. Each value is set once through an internal constructor and
 * cannot change afterwards.
 */
namespace WelmeBex.Mobile.Applications
{
	using System;
	using MonoTouch.Dialog;
	using WelmeBex.OBD2;

	internal class BoolChangedEventArgs : EventArgs
	{
		#region Constructors
		internal BoolChangedEventArgs (bool newValue)
		{
			NewValue = newValue;
		}

		#endregion
		#region Properties

		internal bool NewValue { 
			get;
			private set;
		}

		#endregion
	}

	internal class ConnectionModeEventArgs : EventArgs
	{
		internal ConnectionModeEventArgs (ConnectionMode connectionMode)
		{
			NewConnectionMode = connectionMode;
		}

		internal ConnectionMode NewConnectionMode {
			get;
			private set;
		}
	}

	internal class InterfaceCommunicationTypeEventArgs : EventArgs
	{
		internal InterfaceCommunicationTypeEventArgs (InterfaceCommunicationType communicationType)
		{
			NewInterfaceCommunicationType = communicationType;
		}

		internal InterfaceCommunicationType NewInterfaceCommunicationType {
			get;
			private set;
		}
	}
}
