namespace WelmeBex.OBD2.Logging
{
	/// <summary>
	/// A category of message log entries (e.g. the scan tool's connection messages).
	/// </summary>
	public sealed class MessageLogCategory
	{
		internal MessageLogCategory(string category)
		{
			this.Category = category;
		}

		/// <summary>
		/// The category's name, as shown with its messages.
		/// </summary>
		public string Category { get; }

		/// <inheritdoc/>
		public override string ToString()
		{
			return this.Category;
		}
	}
}
