using System;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Tells who needs it that the kinds of items logged have changed.
	/// </summary>
	public static class LoggableItemAndFileManager
	{
		/// <summary>
		/// Called after the logged items change; null while nobody needs to know.
		/// </summary>
		public static Action SendLoggableTypesToAchieveChangeTo { get; set; }
	}
}
