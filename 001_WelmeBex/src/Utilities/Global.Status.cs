using WelmeBex.Mobile.Applications;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// The app's status messages.
	/// </summary>
	public static partial class Global
	{
		#region Private fields

		private static readonly StatusDisplay statusDisplay = new StatusDisplay(ApplicationPaths.ApplicationDataPath);

		#endregion

		#region Internal properties

		/// <summary>
		/// Where the app's parts post their status messages.
		/// </summary>
		internal static StatusDisplay StatusDisplay
		{
			get
			{
				return statusDisplay;
			}
		}

		#endregion
	}
}
