// Part of the stand-in of the vendor's web services: the content service, which serves the add-ons' content files by version.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace RegistrationService
{
	/// <summary>
	/// The content route: under <see cref="ContentPath"/>, GET (or HEAD) of a file name answers the newest version
	/// of it in <see cref="ContentDirectory"/> (its folders v1.0, v2.0, ... hold the versions); of v{version}/{file}
	/// answers the file. A file or version not there gets 404, a path that leaves the folder 400, another method 405.
	/// </summary>
	public sealed partial class RegistrationServer
	{
		/// <summary>The path the content is under.</summary>
		public const string ContentPath = "/content/";

		/// <summary>What Handle gives for a request it answered itself.</summary>
		const int Answered = 0;

		/// <summary>The folder of the content versions; without one, no content is served.</summary>
		public string ContentDirectory { get; set; }

		/// <summary>The content service's web address, for the app's content service setting.</summary>
		public string ContentAddress
		{
			get { return this.Address + ContentPath.Substring(1); }
		}

		int ServeContent(Stream stream, string method, string path)
		{
			if (method != "GET" && method != "HEAD")
				return 405;
			string[] parts = Uri.UnescapeDataString(path).Split('/');
			if (parts.Any(part => part.Length == 0 || part == "." || part == ".." || part.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) || parts.Length > 2)
				return 400;
			if (this.ContentDirectory == null)
				return 404;

			byte[] body;
			if (parts.Length == 1)
			{
				string newest = Directory.Exists(this.ContentDirectory)
					? Directory.GetDirectories(this.ContentDirectory, "v*")
						.Where(version => File.Exists(Path.Combine(version, parts[0])))
						.Select(version => Path.GetFileName(version).Substring(1))
						.OrderByDescending(version => Version.TryParse(version, out Version number) ? number : new Version())
						.FirstOrDefault()
					: null;
				if (newest == null)
					return 404;
				body = Encoding.UTF8.GetBytes(newest);
			}
			else
			{
				string file = Path.Combine(this.ContentDirectory, parts[0], parts[1]);
				if (!parts[0].StartsWith("v", StringComparison.Ordinal) || !File.Exists(file))
					return 404;
				body = File.ReadAllBytes(file);
			}

			byte[] head = Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "HTTP/1.1 200 OK\r\nContent-Length: {0}\r\nConnection: close\r\n\r\n", body.Length));
			stream.Write(head, 0, head.Length);
			if (method == "GET")
				stream.Write(body, 0, body.Length);
			if (this.output != null)
				this.output.WriteLine("Content: {0} {1}{2}", method, ContentPath, path);
			return Answered;
		}
	}
}
