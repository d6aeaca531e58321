namespace WelmeBex.Utilities
{
	/// <summary>
	/// The app a bundle identifier belongs to: an extension's identifier (the watch app's, its extension's)
	/// begins with the app's.
	/// </summary>
	public class BundleIdentification
	{
		private static readonly string[] ExtensionSuffixes = { ".watchkitapp.watchkitextension", ".watchkitextension", ".watchkitapp" };

		/// <summary>
		/// The identification of the bundle identifier.
		/// </summary>
		public BundleIdentification(string bundleIdentifier)
		{
			string identifier = bundleIdentifier ?? string.Empty;
			foreach (string suffix in ExtensionSuffixes)
			{
				if (identifier.EndsWith(suffix, System.StringComparison.OrdinalIgnoreCase))
				{
					identifier = identifier.Substring(0, identifier.Length - suffix.Length);
					break;
				}
			}
			this.Identifier = identifier;
		}

		/// <summary>
		/// The identifier of the app.
		/// </summary>
		public string Identifier { get; private set; }
	}
}
