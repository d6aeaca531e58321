using System.Collections.Generic;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// A list of choices offered to the user in a dialog (see <see cref="CommonUITasks.DisplayModalItemList"/>).
	/// </summary>
	internal class ActionListModalElement
	{
		/// <summary>
		/// Creates the list with its title, its message and its choices, in the order shown.
		/// </summary>
		internal ActionListModalElement(string title, string message, params ActionListModalItem[] items)
		{
			this.Title = title;
			this.Message = message;
			this.Items = items;
		}

		/// <summary>
		/// The dialog's title.
		/// </summary>
		internal string Title { get; }

		/// <summary>
		/// The dialog's message.
		/// </summary>
		internal string Message { get; }

		/// <summary>
		/// The choices, in the order shown.
		/// </summary>
		internal IList<ActionListModalItem> Items { get; }
	}
}
