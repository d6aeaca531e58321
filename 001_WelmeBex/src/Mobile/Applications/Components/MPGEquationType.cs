namespace WelmeBex.Mobile.Applications.Components
{
	/// <summary>
	/// How fuel economy is worked out.
	/// </summary>
	internal enum MPGEquationType
	{
		/// <summary>
		/// From the fuel used over the distance driven.
		/// </summary>
		Standard,
		/// <summary>
		/// As the EPA's test cycles weigh it.
		/// </summary>
		EPA
	}
}
