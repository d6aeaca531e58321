// Stand-in of the Dropbox SDK (Dropbox.Api.Files; the Dropbox service): the requests on the files of the user's Dropbox folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Dropbox.Api.Files
{
	/// <summary>
	/// The requests on the user's files; paths start with "/" at the top of the user's Dropbox.
	/// </summary>
	public class FilesUserRoutes
	{
		private readonly string token;

		internal FilesUserRoutes(string token)
		{
			this.token = token;
		}

		/// <summary>
		/// Stores the body as the file at the path (written over with <see cref="WriteMode.Overwrite"/>).
		/// </summary>
		public Task<FileMetadata> UploadAsync(string path, WriteMode mode = null, Stream body = null)
		{
			MemoryStream content = new MemoryStream();
			body.CopyTo(content);
			return Task.Run(() =>
			{
				string file = this.local(path);
				if (File.Exists(file) && mode != WriteMode.Overwrite)
					throw new IOException("path/conflict/file: " + path);
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllBytes(file, content.ToArray());
				return new FileMetadata { Name = Path.GetFileName(file), PathDisplay = path };
			});
		}

		/// <summary>
		/// The files and folders in the folder at the path.
		/// </summary>
		public Task<ListFolderResult> ListFolderAsync(string path)
		{
			return Task.Run(() =>
			{
				string folder = this.local(path);
				if (!Directory.Exists(folder))
					throw new DirectoryNotFoundException("path/not_found: " + path);
				List<Metadata> entries = Directory.GetFileSystemEntries(folder).OrderBy(e => e).Select(e =>
				{
					Metadata entry = File.Exists(e) ? new FileMetadata() : new Metadata();
					entry.Name = Path.GetFileName(e);
					entry.PathDisplay = path.TrimEnd('/') + "/" + entry.Name;
					return entry;
				}).ToList();
				return new ListFolderResult { Entries = entries };
			});
		}

		/// <summary>
		/// The file at the path.
		/// </summary>
		public Task<IDownloadResponse<FileMetadata>> DownloadAsync(string path)
		{
			return Task.Run(() =>
			{
				string file = this.local(path);
				if (!File.Exists(file))
					throw new FileNotFoundException("path/not_found: " + path);
				return (IDownloadResponse<FileMetadata>)new DownloadResponse(new FileMetadata { Name = Path.GetFileName(file), PathDisplay = path }, File.ReadAllBytes(file));
			});
		}

		/// <summary>
		/// The local file of a path of the user's Dropbox, once the token is checked.
		/// </summary>
		private string local(string path)
		{
			if (string.IsNullOrEmpty(this.token) || !DropboxClient.Tokens.Contains(this.token))
				throw new AuthException();
			return Path.Combine(DropboxClient.Folder, path.TrimStart('/'));
		}

		private sealed class DownloadResponse : IDownloadResponse<FileMetadata>
		{
			private readonly byte[] content;

			internal DownloadResponse(FileMetadata response, byte[] content)
			{
				this.Response = response;
				this.content = content;
			}

			public FileMetadata Response { get; private set; }

			public Task<byte[]> GetContentAsByteArrayAsync()
			{
				return Task.FromResult(this.content);
			}
		}
	}

	/// <summary>
	/// A file or folder of the user's Dropbox.
	/// </summary>
	public class Metadata
	{
		/// <summary>
		/// Its name.
		/// </summary>
		public string Name { get; internal set; }

		/// <summary>
		/// Its path from the top of the user's Dropbox.
		/// </summary>
		public string PathDisplay { get; internal set; }

		/// <summary>
		/// Whether it is a file.
		/// </summary>
		public bool IsFile
		{
			get { return this is FileMetadata; }
		}
	}

	/// <summary>
	/// A file of the user's Dropbox.
	/// </summary>
	public class FileMetadata : Metadata
	{
	}

	/// <summary>
	/// The entries of a folder.
	/// </summary>
	public class ListFolderResult
	{
		/// <summary>
		/// Its files and folders.
		/// </summary>
		public IList<Metadata> Entries { get; internal set; }
	}

	/// <summary>
	/// A file downloaded: what it is and its content.
	/// </summary>
	public interface IDownloadResponse<T>
	{
		/// <summary>
		/// What the file is.
		/// </summary>
		T Response { get; }

		/// <summary>
		/// Its content.
		/// </summary>
		Task<byte[]> GetContentAsByteArrayAsync();
	}

	/// <summary>
	/// What an upload does with a file already there (without a mode, the upload fails).
	/// </summary>
	public class WriteMode
	{
		/// <summary>
		/// Writes over it.
		/// </summary>
		public static readonly WriteMode Overwrite = new WriteMode();
	}
}
