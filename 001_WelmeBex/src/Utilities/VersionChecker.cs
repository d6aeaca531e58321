using UIKit;

namespace WelmeBex.Utilities
{
	/// <summary>
	/// Which version of iOS the app runs on.
	/// </summary>
	public static class VersionChecker
	{
		#region Public methods

		/// <summary>
		/// Whether iOS is version 8 or later.
		/// </summary>
		public static bool IsVersion8OrLater() { return UIDevice.CurrentDevice.CheckSystemVersion(8, 0); }

		/// <summary>
		/// Whether iOS is version 8.4 or later.
		/// </summary>
		public static bool IsVersion8p4OrLater() { return UIDevice.CurrentDevice.CheckSystemVersion(8, 4); }

		/// <summary>
		/// Whether iOS is version 9 or later.
		/// </summary>
		public static bool IsVersion9OrLater() { return UIDevice.CurrentDevice.CheckSystemVersion(9, 0); }

		/// <summary>
		/// Whether iOS is version 9.1 or later.
		/// </summary>
		public static bool IsVersion9p1OrLater() { return UIDevice.CurrentDevice.CheckSystemVersion(9, 1); }

		/// <summary>
		/// Whether iOS is version 10.3 or later.
		/// </summary>
		public static bool IsVersion10p3OrLater() { return UIDevice.CurrentDevice.CheckSystemVersion(10, 3); }

		/// <summary>
		/// Whether iOS is version 11 or later.
		/// </summary>
		public static bool IsVersion11OrLater() { return UIDevice.CurrentDevice.CheckSystemVersion(11, 0); }

		/// <summary>
		/// Whether iOS is version 13 or later.
		/// </summary>
		public static bool IsVersion13OrLater() { return UIDevice.CurrentDevice.CheckSystemVersion(13, 0); }

		/// <summary>
		/// Whether iOS is version 14 or later.
		/// </summary>
		public static bool IsVersion14OrLater() { return UIDevice.CurrentDevice.CheckSystemVersion(14, 0); }

		#endregion
	}
}
