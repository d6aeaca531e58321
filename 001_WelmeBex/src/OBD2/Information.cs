namespace WelmeBex.OBD2
{
	/// <summary>
	/// Facts about the application that reports to the user and to support.
	/// </summary>
	public static class Information
	{
		#region Public properties

		/// <summary>
		/// The application's part number: its name and version, e.g. "WelmeBex 1.0.0.0".
		/// </summary>
		public static string PartNumberText
		{
			get
			{
				System.Reflection.AssemblyName name = typeof(Information).Assembly.GetName();
				return name.Name + " " + name.Version;
			}
		}

		#endregion
	}
}
