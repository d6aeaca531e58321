namespace WelmeBex.WebServices.Dtos.FileStorage
{
	/// <summary>
	/// A file uploaded to Dropbox.
	/// </summary>
	public class UploadFileToDropboxResponse
	{
		/// <summary>
		/// Its path in the user's Dropbox.
		/// </summary>
		public string Path { get; set; }
	}
}
