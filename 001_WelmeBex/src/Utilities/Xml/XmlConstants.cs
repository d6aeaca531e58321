namespace WelmeBex.Utilities.Xml
{
	/// <summary>
	/// Names the app's XML files share.
	/// </summary>
	public static class XmlConstants
	{
		/// <summary>
		/// The attribute of a file's root that holds the version of its layout.
		/// </summary>
		public const string VERSION_ATTRIBUTE = "version";
	}
}
