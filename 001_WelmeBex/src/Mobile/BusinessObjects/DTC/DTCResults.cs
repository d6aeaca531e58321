using Foundation;

namespace WelmeBex.Mobile.BusinessObjects.DTC
{
	/// <summary>
	/// The trouble codes that the phone read and sent, made again from their archive.
	/// </summary>
	public class DTCResults : DTCModule
	{
		#region Initialization

		/// <summary>
		/// The results of the archive's text (<see cref="DTCModule.Archive"/>).
		/// </summary>
		public DTCResults(NSString archive) : base(archive.ToString())
		{
		}

		#endregion
	}
}
