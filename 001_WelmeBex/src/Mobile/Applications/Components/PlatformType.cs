namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// Platforms the app's code is built for.
	/// </summary>
	internal enum PlatformType
	{
		/// <summary>
		/// The phone and tablet app.
		/// </summary>
		iOS = 0,

		/// <summary>
		/// The watch extension.
		/// </summary>
		Watch
	}
}
