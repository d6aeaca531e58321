using Foundation;
using WelmeBex.Shared.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	internal class SharedDatabaseDownloadHelper : IAddOnDownloader
	{
		#region private fields
		/// <summary>
		/// Format arguments: {0} is the version number after "v", {1} the file name.
		/// </summary>
		static readonly string DownloadSharedDatabaseFeatureBaseUrlFormatString = ConstantsDatabase.DownloadSharedDatabaseBaseUrl + "v{0}/{1}";
		static SharedDatabaseDownloadHelper instance;
		#endregion
		
		#region singleton implementation
		internal static SharedDatabaseDownloadHelper Instance 
		{
			get 
			{
				// Lazily created on first access with no locking, so first use from two threads
				// may create two instances.
				return instance ?? (instance = new SharedDatabaseDownloadHelper());
			}
		}
		SharedDatabaseDownloadHelper ()
		{
		}
		#endregion
	}
}
