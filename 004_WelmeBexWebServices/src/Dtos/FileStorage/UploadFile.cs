namespace WelmeBex.WebServices.Dtos.FileStorage
{
	/// <summary>
	/// A file to upload: its name and content.
	/// </summary>
	public class UploadFile
	{
		/// <summary>
		/// The file named fileName with the content data.
		/// </summary>
		public UploadFile(string fileName, byte[] data)
		{
			this.FileName = fileName;
			this.Data = data;
		}

		/// <summary>
		/// The file's name.
		/// </summary>
		public string FileName { get; private set; }

		/// <summary>
		/// The file's content.
		/// </summary>
		public byte[] Data { get; private set; }
	}
}
