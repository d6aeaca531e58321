// Stand-in of iOS's Foundation.NSData (host): bytes read from a file or made from text.
using System.IO;

namespace Foundation
{
	/// <summary>
	/// A block of bytes.
	/// </summary>
	public class NSData : NSObject
	{
		NSData(byte[] bytes)
		{
			Bytes = bytes;
		}

		/// <summary>
		/// The bytes.
		/// </summary>
		internal byte[] Bytes { get; private set; }

		/// <summary>
		/// The text's bytes in UTF-8.
		/// </summary>
		public static NSData FromString(string s)
		{
			return new NSData(System.Text.Encoding.UTF8.GetBytes(s ?? string.Empty));
		}

		/// <summary>
		/// The contents of a file (a relative path is taken from the app bundle), or null when it
		/// cannot be read.
		/// </summary>
		public static NSData FromFile(string path)
		{
			string fullPath = Path.IsPathRooted(path) ? path : Path.Combine(NSBundle.MainBundle.BundlePath, path);
			return File.Exists(fullPath) ? new NSData(File.ReadAllBytes(fullPath)) : null;
		}
	}
}
