using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UIKit;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// The dialog display's work on the main thread, its progress dialog, the dialogs that offer actions, and the
	/// hiding and dismissing of every dialog it shows.
	/// </summary>
	internal partial class DialogDisplay
	{
		#region Private fields

		private int temporaryFlag;

		#endregion

		#region Public members

		/// <inheritdoc/>
		public bool ReadAndResetTemporaryFlag
		{
			get
			{
				return Interlocked.Exchange(ref this.temporaryFlag, 0) != 0;
			}
		}

		/// <inheritdoc/>
		public string Title
		{
			set
			{
				InvokeOnMainThread(() =>
				{
					UIAlertController progress;
					if (activeDialogs.TryGetValue(DialogId.ConnectionProgress, out progress))
						progress.Title = value;
				});
			}
		}

		/// <inheritdoc/>
		public void DisplayProgress(int percent, string message)
		{
			SetMessage(DialogId.ConnectionProgress, string.Format(CultureInfo.CurrentCulture, "{0} ({1}%)", message, percent));
		}

		/// <summary>
		/// The dialogs of this display are alerts and hold no video, so there is none to play again.
		/// </summary>
		public void PlayVideo()
		{
		}

		/// <inheritdoc/>
		public void ShowErrorDialog(string message)
		{
			Show(DialogId.Error, message);
		}

		/// <inheritdoc/>
		public void Dismiss()
		{
			InvokeOnMainThread(() =>
			{
				foreach (DialogId dialogId in activeDialogs.Keys.ToList())
					Dismiss(dialogId);
			});
		}

		/// <inheritdoc/>
		public void HideAndExecuteFinalCallback(Action finalCallback)
		{
			Interlocked.Exchange(ref this.temporaryFlag, 1);
			DismissAndExecuteFinalCallback(finalCallback);
		}

		/// <inheritdoc/>
		public void DismissAndExecuteFinalCallback(Action finalCallback)
		{
			Dismiss();
			// Queued after the dismissals, so the callback finds the dialogs gone.
			ThreadHelper.AsyncExecute(finalCallback);
		}

		/// <inheritdoc/>
		public void ShowActions(DialogId dialogId, string title, string message, IList<ActionListModalItem> items)
		{
			InvokeOnMainThread(() =>
			{
				// A dialog with actions replaces the one shown under the same id.
				Dismiss(dialogId);

				UIAlertController alert = UIAlertController.Create(title, message, UIAlertControllerStyle.Alert);
				foreach (ActionListModalItem item in items)
				{
					ActionListModalItem chosen = item;
					UIAlertAction action = UIAlertAction.Create(item.Title, item.IsCancel ? UIAlertActionStyle.Cancel : UIAlertActionStyle.Default, (a) =>
					{
						activeDialogs.Remove(dialogId);
						chosen.Select();
					});
					alert.AddAction(action);
					if (item.IsPreferred)
						alert.PreferredAction = action;
				}

				AIUtilities.VisibleViewController.PresentViewController(alert, animated: true, completionHandler: null);
				activeDialogs[dialogId] = alert;
			});
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Runs the work on the main thread and waits for it; on the main thread it runs at once.
		/// </summary>
		private static void InvokeOnMainThread(Action work)
		{
			ThreadHelper.SyncExecute(work);
		}

		#endregion

		#region DialogIdComparer

		private partial class DialogIdComparer
		{
			/// <summary>
			/// Two ids are the same dialog when they are the same value.
			/// </summary>
			public bool Equals(DialogId x, DialogId y)
			{
				return x == y;
			}

			/// <inheritdoc/>
			public int GetHashCode(DialogId obj)
			{
				return (int)obj;
			}
		}

		#endregion
	}
}
