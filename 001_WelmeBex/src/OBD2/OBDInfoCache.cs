namespace WelmeBex.OBD2
{
	/// <summary>
	/// What the scan tool received last.
	/// </summary>
	internal static class OBDInfoCache
	{
		private static volatile EcuMessage[] mostRecentlyReceivedResponseFrames;

		/// <summary>
		/// The frames of the last reply the scan tool received (one per answering ECU); null before any.
		/// </summary>
		internal static EcuMessage[] MostRecentlyReceivedResponseFrames
		{
			get { return mostRecentlyReceivedResponseFrames; }
			set { mostRecentlyReceivedResponseFrames = value; }
		}
	}
}
