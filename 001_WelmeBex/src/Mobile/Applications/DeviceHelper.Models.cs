using System.Collections.Generic;
using UIKit;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// The device the app runs on, and the names of the device models.
	/// </summary>
	internal static partial class DeviceHelper
	{
		/// <summary>
		/// The names of the device models, by the model the device reports.
		/// </summary>
		private static readonly Dictionary<string, string> deviceTable = new Dictionary<string, string>
		{
			{ "iPhone", "iPhone" },
			{ "iPad", "iPad" },
			{ "iPod touch", "iPod touch" },
		};

		/// <summary>
		/// The model the device reports.
		/// </summary>
		private static string ApplicationDevice
		{
			get { return UIDevice.CurrentDevice.Model; }
		}
	}
}
