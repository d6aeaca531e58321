using System;
using System.Collections.Generic;
using System.Linq;
using WelmeBex.OBD2;
using WelmeBex.Resources;
using WelmeBex.Utilities;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The dialogs of the adapter connection, shown through a dialog display: progress, lists of choices, messages,
	/// warnings and the connection-failure message.
	/// </summary>
	internal static class CommonUITasks
	{
		#region Internal methods

		/// <summary>
		/// Shows the progress dialog (DialogId.ConnectionProgress) with the message, and the title when one is
		/// given; returns the display, whose DisplayProgress and Dismiss then act on it.
		/// </summary>
		internal static IDialogDisplay DisplayIndeterminateProgress(IDialogDisplay display, string message, string title = null)
		{
			display.Show(DialogId.ConnectionProgress, message);
			if (title != null)
				display.Title = title;
			return display;
		}

		/// <summary>
		/// Shows the progress dialog, then does the work.
		/// </summary>
		internal static void DisplayProgressAndExecute(IDialogDisplay display, string message, string title, Action work)
		{
			DisplayIndeterminateProgress(display, message, title);
			work();
		}

		/// <summary>
		/// Offers the list's choices in place of the progress dialog.
		/// </summary>
		internal static void DisplayModalItemList(IDialogDisplay display, ActionListModalElement list)
		{
			display.ShowActions(DialogId.ConnectionProgress, list.Title, list.Message, list.Items);
		}

		/// <summary>
		/// Shows a message with one button per option; each button only closes it.
		/// </summary>
		internal static void DisplayModalMultipleOptions(IDialogDisplay display, string title, string message, string[] options)
		{
			display.ShowActions(DialogId.Error, title, message, options.Select(o => new ActionListModalItem(o, null)).ToList());
		}

		/// <summary>
		/// Ends the connection dialog and, unless the connection was made silently or the user canceled it, tells the
		/// user why the connection failed. The actions are offered after the message: the first as Retry, the
		/// others as Option 2, 3, ...; OK only closes it.
		/// </summary>
		internal static void DisplayConnectionErrorAlert(IDialogDisplay display, bool connectSilently, bool userCancelled, ConnectionFailureReason reason, IEnumerable<Action> actions)
		{
			display.Dismiss(DialogId.ConnectionProgress);
			if (connectSilently || userCancelled)
				return;

			List<ActionListModalItem> items = actions.Select((action, i) => new ActionListModalItem(i == 0 ? Localizer.Get("Retry") : Localizer.S("Option {0}", i + 1), (item) => action())).ToList();
			items.Add(new ActionListModalItem(Localizations.Current.OK, null, true));
			display.ShowActions(DialogId.ConnectionFailure, Localizations.Current.ScanToolDialogTitleBluetoothError, ConnectionFailureMessage(reason), items);
		}

		/// <summary>
		/// Shows a warning (DialogId.Warning) that offers the actions: the first continues, the others stop (they
		/// show as Continue and Disconnect). Closing it with Cancel calls <paramref name="closed"/>, when given.
		/// </summary>
		internal static void DisplayWarningModalActionList(IDialogDisplay display, string warning, IEnumerable<Action> actions, ViewClosingEventHandler closed = null)
		{
			List<ActionListModalItem> items = actions.Select((action, i) => new ActionListModalItem(Localizer.Get(i == 0 ? "Continue" : "Disconnect"), (item) => action(), false, i == 0)).ToList();
			items.Add(new ActionListModalItem(Localizer.Get("Cancel"), (item) =>
			{
				if (closed != null)
					closed(display, new ViewClosingEventArgs());
			}, true));
			display.ShowActions(DialogId.Warning, Localizer.Get("Warning"), warning, items);
		}

		/// <summary>
		/// The message that tells the user why the connection failed.
		/// </summary>
		internal static string ConnectionFailureMessage(ConnectionFailureReason reason)
		{
			return Localizer.S("ConnectionFailureMessage", Localizer.Get("ConnectionFailureReason_" + reason));
		}

		#endregion
	}
}
