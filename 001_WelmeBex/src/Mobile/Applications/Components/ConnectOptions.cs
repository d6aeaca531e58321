/*
 * Carries the options of one connection attempt: the dialog display that progress and prompts go
 * through, an action to run once connecting completes, and flags for reconnection and for
 * connecting only to the interface.
 */
using System;
using System.Collections.Generic;

namespace WelmeBex.Mobile.Applications.Components
{
	internal class ConnectOptions
	{
		#region Private properties

		private IDialogDisplay dialog;
		private IEnumerable<Action> connectionSearchFailedEnumerator;
		private Action connectionCompleteAction;
		private bool isReconnection;
		private bool connectToInterfaceOnly;

		#endregion

		#region Initialization

		internal ConnectOptions(IDialogDisplay dialog)
		{
			DialogDisplay = dialog;
		}

		#endregion

		#region Internal properties

		internal IDialogDisplay DialogDisplay
		{
			get
			{
				return dialog;
			}
			// The dialog is fixed at construction, because this setter is private.
			private set
			{
				dialog = value;
			}
		}

		internal IEnumerable<Action> ConnectionSearchFailedEnumerator
		{
			set
			{
				connectionSearchFailedEnumerator = value;
			}
		}

		internal Action ConnectionCompleteAction
		{
			get
			{
				return connectionCompleteAction;
			}
			set
			{
				connectionCompleteAction = value;
			}
		}

		internal bool IsReconnecting
		{
			get
			{
				return isReconnection;
			}
			set
			{
				isReconnection = value;
			}
		}

		internal bool ConnectToInterfaceOnly
		{
			set
			{
				connectToInterfaceOnly = value;
			}
		}

		#endregion
	}
}
