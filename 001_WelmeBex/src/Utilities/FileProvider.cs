namespace WelmeBex.Utilities
{
	/// <summary>
	/// The names of the files the app keeps its objects in.
	/// </summary>
	public static class FileProvider
	{
		/// <summary>
		/// The name of the XML file of a type's objects: the type's name and ".xml".
		/// </summary>
		public static string ExtractFilenameFrom(System.Type type)
		{
			return type.Name + ".xml";
		}
	}
}
