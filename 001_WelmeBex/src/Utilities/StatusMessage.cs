namespace WelmeBex.Utilities
{
	/// <summary>
	/// One status message for the user.
	/// </summary>
	public sealed class StatusMessage
	{
		#region Initialization

		/// <summary>
		/// A message with the given text.
		/// </summary>
		public StatusMessage(string message)
		{
			this.Message = message;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The message's text.
		/// </summary>
		public string Message { get; }

		#endregion
	}
}
