using System;
using System.IO;

namespace WelmeBex.Mobile.Applications
{
	/// <summary>
	/// Writes a text file of the app line by line (a new file, or one written over); while the default
	/// confidentiality (<see cref="GlobalSettings.OwnerOnlyFiles"/>) is on, only its owner can read it.
	/// </summary>
	public class TextFileWriter
	{
		private readonly StreamWriter writer;

		/// <summary>
		/// The extensions of the text files the app writes.
		/// </summary>
		public static readonly string[] SupportedTextFileExt = { ".txt", ".csv" };

		/// <summary>
		/// Creates the file (or empties it), and its folder.
		/// </summary>
		public TextFileWriter(string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			this.writer = new StreamWriter(path, false);
			if (GlobalSettings.OwnerOnlyFiles && !OperatingSystem.IsWindows())
				File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite);
		}

		/// <summary>
		/// Writes a line.
		/// </summary>
		public void WriteLine(string line)
		{
			this.writer.WriteLine(line);
		}

		/// <summary>
		/// Finishes the file.
		/// </summary>
		public void Close()
		{
			this.writer.Dispose();
		}
	}

	/// <summary>
	/// Writes a file of comma-separated lines.
	/// </summary>
	public class CsvFileWriter : TextFileWriter
	{
		/// <summary>
		/// Creates the file (or empties it).
		/// </summary>
		public CsvFileWriter(string path) : base(path)
		{
		}
	}
}
