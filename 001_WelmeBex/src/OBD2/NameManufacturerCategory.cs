using SQLite;

namespace WelmeBex.OBD2
{
	/// <summary>
	/// A predefined set of a manufacturer's parameters, kept by the repository under the path of its file, that the
	/// user turns on or off.
	/// </summary>
	public sealed class NameManufacturerCategory
	{
		/// <summary>
		/// The path of the set's file (e.g. "Honda/Roof Control.csv").
		/// </summary>
		[PrimaryKey]
		public string Path { get; set; }

		/// <summary>
		/// Whether the set's parameters are read.
		/// </summary>
		public bool Enabled { get; set; }

		/// <summary>
		/// The parts of the path the set is shown by.
		/// </summary>
		[Ignore]
		public ManagedTextPathComponents ManagedTextPathComponents
		{
			get { return new ManagedTextPathComponents(this.Path); }
		}
	}

	/// <summary>
	/// The parts of a managed file's path that the user sees.
	/// </summary>
	public sealed class ManagedTextPathComponents
	{
		internal ManagedTextPathComponents(string path)
		{
			this.DisplayName = System.IO.Path.GetFileNameWithoutExtension(path);
		}

		/// <summary>
		/// The file's name without folder or extension.
		/// </summary>
		public string DisplayName { get; }
	}
}
