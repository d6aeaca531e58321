using System.Linq;
using Foundation;
using System.Net;
using WelmeBex.Shared.Utilities;

namespace WelmeBex.Shared.InAppPurchasing
{
	internal static class FeatureDownloadManager
	{
		class ByteHolder
		{
			static readonly int StartIndex = 25;
			static readonly int Count = 30;
			readonly byte[] bytes;
		}
		
		#region private fields
		/// <summary>
		/// {0} is the content version placed after "v", {1} the feature file.
		/// </summary>
		static readonly string MultipleFeatureVersionBaseUrlFormatString = 
			ConstantsDatabase.DownloadFeatureBaseUrl + "v{0}/{1}";
		static readonly string AuthHeaderKey = "Authorization";
		static readonly string AuthHeaderValueSegment2 = "<AUTH_HEADER_SEGMENT_2>";
		static readonly string AuthHeaderValueSegment0 = "Basic <AUTH_HEADER_SEGMENT_0>";
		static readonly ByteHolder AuthHeaderValueSegment1 = new ByteHolder();

		/// <summary>
		/// The header value is rebuilt on every read by joining segment 0, 1 and 2 in that order;
		/// changing the order changes the credential.
		/// </summary>
		static string AuthHeaderValue
		{
		    get {
				var sb = new System.Text.StringBuilder(AuthHeaderValueSegment0);
		        sb.Append(AuthHeaderValueSegment1);
		        sb.Append(AuthHeaderValueSegment2);
		        return sb.ToString();
		    }
		}
		#endregion
	}
}
