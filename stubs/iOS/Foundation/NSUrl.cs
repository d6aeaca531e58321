// Stand-in of iOS's Foundation.NSUrl (host): a URL, made from a path, a string or a System.Uri.
using System;
using System.IO;

namespace Foundation
{
	/// <summary>
	/// A URL.
	/// </summary>
	public class NSUrl : NSObject
	{
		/// <summary>
		/// A URL made from its text.
		/// </summary>
		public NSUrl(string absoluteString)
		{
			AbsoluteString = absoluteString;
		}

		/// <summary>
		/// The URL as text.
		/// </summary>
		internal string AbsoluteString { get; private set; }

		/// <summary>
		/// A file URL for the path; a relative path is taken from the app bundle.
		/// </summary>
		public static NSUrl FromFilename(string path)
		{
			string fullPath = System.IO.Path.IsPathRooted(path) ? path : System.IO.Path.Combine(NSBundle.MainBundle.BundlePath, path);
			return new NSUrl(new Uri(fullPath).AbsoluteUri);
		}

		/// <summary>
		/// A URL made from its text.
		/// </summary>
		public static NSUrl FromString(string s)
		{
			return s == null ? null : new NSUrl(s);
		}

		/// <summary>
		/// Converts a System.Uri.
		/// </summary>
		public static implicit operator NSUrl(Uri uri)
		{
			return uri == null ? null : new NSUrl(uri.OriginalString);
		}

		/// <summary>
		/// The URL's path (of a file URL: the file's path).
		/// </summary>
		public string Path
		{
			get
			{
				Uri uri;
				return Uri.TryCreate(AbsoluteString, UriKind.Absolute, out uri) ? (uri.IsFile ? uri.LocalPath : uri.AbsolutePath) : AbsoluteString;
			}
		}

		/// <summary>
		/// The last part of the path.
		/// </summary>
		public string LastPathComponent
		{
			get { return System.IO.Path.GetFileName(Path.TrimEnd('/')); }
		}

		/// <summary>
		/// The URL as text.
		/// </summary>
		public override string ToString()
		{
			return AbsoluteString;
		}
	}
}
