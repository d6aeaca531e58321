namespace WelmeBex.Utilities
{
	/// <summary>
	/// A value of the vehicle that the app can show and log, under a name and (optionally) a category.
	/// </summary>
	public class LoggableItem
	{
		/// <summary>
		/// Creates the item with its name and category (null: none).
		/// </summary>
		public LoggableItem(string name, string category)
		{
			this.Name = name;
			this.Category = category;
			this.ShowInMenu = true;
		}

		/// <summary>
		/// The item's name.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// The caption of the group the item is shown in; null or empty: no group.
		/// </summary>
		public string Category { get; }

		/// <summary>
		/// Whether the item is listed on the screens that show the vehicle's items.
		/// </summary>
		public bool ShowInMenu { get; set; }
	}
}
