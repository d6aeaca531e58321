namespace WelmeBex.OBD2.Enhanced
{
	/// <summary>
	/// A vehicle module reached with the manufacturer's own (enhanced) requests.
	/// </summary>
	public sealed class EnhancedModule : IModule
	{
		/// <summary>
		/// The module with its name.
		/// </summary>
		public EnhancedModule(string displayTitle)
		{
			this.DisplayTitle = displayTitle;
		}

		/// <inheritdoc/>
		public string DisplayTitle { get; }
	}
}
