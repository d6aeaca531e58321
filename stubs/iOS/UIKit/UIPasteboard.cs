// Stand-in of iOS's UIKit.UIPasteboard (host): the clipboard, kept in memory.
using Foundation;

namespace UIKit
{
	/// <summary>
	/// A clipboard: the text copied to it.
	/// </summary>
	public class UIPasteboard : NSObject
	{
		/// <summary>
		/// The clipboard of the device.
		/// </summary>
		public static UIPasteboard General { get; } = new UIPasteboard();

		/// <summary>
		/// The text on the clipboard.
		/// </summary>
		public string String { get; set; }
	}
}
