using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// A dialog display that shows nothing, for work done without the user (automatic connections): messages and
	/// progress go nowhere, a choice is answered with its default item, and the final callbacks run at once.
	/// </summary>
	internal class NullDialogDisplay : IDialogDisplay
	{
		#region Private fields

		private int temporaryFlag;

		#endregion

		#region IDialogDisplay

		/// <inheritdoc/>
		public bool ReadAndResetTemporaryFlag
		{
			get
			{
				return Interlocked.Exchange(ref this.temporaryFlag, 0) != 0;
			}
		}

		/// <summary>
		/// Nothing is shown, so there is no title to set.
		/// </summary>
		public string Title
		{
			set
			{
			}
		}

		/// <summary>
		/// Nothing is shown.
		/// </summary>
		public void Show(DialogId dialogId, string message)
		{
		}

		/// <summary>
		/// Nothing is shown.
		/// </summary>
		public void Show(DialogId dialogId, Exception ex)
		{
		}

		/// <summary>
		/// Nothing is shown.
		/// </summary>
		public void SetMessage(DialogId dialogId, string message)
		{
		}

		/// <summary>
		/// Nothing is shown, so there is no video to play.
		/// </summary>
		public void PlayVideo()
		{
		}

		/// <summary>
		/// Nothing is shown, so nothing is dismissed.
		/// </summary>
		public void Dismiss(DialogId dialogId)
		{
		}

		/// <summary>
		/// Nothing is shown, so nothing is dismissed.
		/// </summary>
		public void Dismiss()
		{
		}

		/// <summary>
		/// Nothing is shown.
		/// </summary>
		public void DisplayProgress(int percent, string message)
		{
		}

		/// <summary>
		/// Nothing is shown.
		/// </summary>
		public void ShowErrorDialog(string message)
		{
		}

		/// <inheritdoc/>
		public void HideAndExecuteFinalCallback(Action finalCallback)
		{
			Interlocked.Exchange(ref this.temporaryFlag, 1);
			finalCallback();
		}

		/// <inheritdoc/>
		public void DismissAndExecuteFinalCallback(Action finalCallback)
		{
			finalCallback();
		}

		/// <summary>
		/// The user is not asked: the default item, if there is one, is chosen.
		/// </summary>
		public void ShowActions(DialogId dialogId, string title, string message, IList<ActionListModalItem> items)
		{
			ActionListModalItem chosen = items.FirstOrDefault(i => i.IsDefault);
			if (chosen != null)
				chosen.Select();
		}

		#endregion
	}
}
