using System;

namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// One choice of an action list (see <see cref="ActionListModalElement"/>): its title and what choosing it does.
	/// </summary>
	internal class ActionListModalItem
	{
		#region Initialization

		/// <summary>
		/// Creates a choice. <paramref name="isCancel"/>: it closes the list without acting (a cancel button);
		/// <paramref name="isPreferred"/>: it is the highlighted choice; <paramref name="isDefault"/>: it is taken when the
		/// user cannot be asked (a display that shows nothing).
		/// </summary>
		internal ActionListModalItem(string title, Action<ActionListModalItem> selected, bool isCancel = false, bool isPreferred = false, bool isDefault = false)
		{
			this.Title = title;
			this.selected = selected;
			this.IsCancel = isCancel;
			this.IsPreferred = isPreferred;
			this.IsDefault = isDefault;
		}

		#endregion

		#region Private fields

		private readonly Action<ActionListModalItem> selected;

		#endregion

		#region Internal members

		/// <summary>
		/// The choice's title.
		/// </summary>
		internal string Title { get; }

		/// <summary>
		/// Whether the choice closes the list without acting.
		/// </summary>
		internal bool IsCancel { get; }

		/// <summary>
		/// Whether the choice is the highlighted one.
		/// </summary>
		internal bool IsPreferred { get; }

		/// <summary>
		/// Whether the choice is taken when the user cannot be asked.
		/// </summary>
		internal bool IsDefault { get; }

		/// <summary>
		/// Does what choosing the item does.
		/// </summary>
		internal void Select()
		{
			if (this.selected != null)
				this.selected(this);
		}

		#endregion
	}
}
