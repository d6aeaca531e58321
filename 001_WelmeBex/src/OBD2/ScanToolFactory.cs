namespace WelmeBex.OBD2
{
	/// <summary>
	/// Where screens get the scan tool they read through.
	/// </summary>
	public static class ScanToolFactory
	{
		/// <summary>
		/// The app's scan tool (<see cref="WelmeBex.OBD2.ScanTool.Instance"/>).
		/// </summary>
		public static ScanTool ScanTool
		{
			get
			{
				return ScanTool.Instance;
			}
		}
	}
}
