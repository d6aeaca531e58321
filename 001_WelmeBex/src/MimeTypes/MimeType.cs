using System.Collections.Generic;

namespace MimeTypes
{
	/// <summary>
	/// The media types of the files the app shares.
	/// </summary>
	public static class MimeType
	{
		private static readonly Dictionary<string, string> types = new Dictionary<string, string>
		{
			{ ".zip", "application/zip" },
		};

		/// <summary>
		/// The media type of a file extension (with its dot); application/octet-stream for another.
		/// </summary>
		public static string GetMimeType(string extension)
		{
			string type;
			return types.TryGetValue(extension.ToLowerInvariant(), out type) ? type : "application/octet-stream";
		}
	}
}
