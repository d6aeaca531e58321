using System;
using System.IO;
using System.Linq;
using Foundation;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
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

		const string PartialDownloadExtension = ".download";
		const int BufferSize = 81920;
		static readonly HttpClient client = new HttpClient();
		#endregion

		#region content service
		/// <summary>
		/// Where the product's content is while it downloads (one download of a product at a time, whatever its
		/// version): its file in the product's intermediate folder, with ".download" added.
		/// </summary>
		internal static string DownloadTempFileLocation(string productIdentifier, string contentVersion)
		{
			return Path.Combine(InAppPurchaseFileUtilities.Instance.IntermediateContentPath(productIdentifier), SharedDatabaseDownloadHelper.ContentFileName(productIdentifier)) + PartialDownloadExtension;
		}

		/// <summary>
		/// The newest version of the content file the content service has; null when it has none.
		/// </summary>
		internal static string GetContentVersion(string fileName)
		{
			using (HttpResponseMessage response = client.Send(request(HttpMethod.Get, ConstantsDatabase.DownloadFeatureBaseUrl + fileName)))
			{
				if (response.StatusCode == HttpStatusCode.NotFound)
					return null;
				response.EnsureSuccessStatusCode();
				using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
					return reader.ReadToEnd().Trim();
			}
		}

		/// <summary>
		/// The size in bytes of the version of the content file on the content service.
		/// </summary>
		internal static long GetContentLength(string fileName, string contentVersion)
		{
			using (HttpResponseMessage response = client.Send(request(HttpMethod.Head, string.Format(MultipleFeatureVersionBaseUrlFormatString, contentVersion, fileName))))
			{
				response.EnsureSuccessStatusCode();
				return response.Content.Headers.ContentLength ?? 0;
			}
		}

		/// <summary>
		/// Downloads from the address (found as the download starts) to the file, on a background thread: the
		/// progress hears the percentage and bytes, and the completion the error (null when the file is there).
		/// The returned action stops the download.
		/// </summary>
		internal static Action Download(Func<string> address, string file, Action<int, long, long> progress, Action<Exception> completed)
		{
			CancellationTokenSource cancellation = new CancellationTokenSource();
			Task.Run(() =>
			{
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					using (HttpResponseMessage response = client.Send(request(HttpMethod.Get, address()), HttpCompletionOption.ResponseHeadersRead, cancellation.Token))
					{
						response.EnsureSuccessStatusCode();
						long total = response.Content.Headers.ContentLength ?? 0;
						using (Stream source = response.Content.ReadAsStream(cancellation.Token))
						using (FileStream target = File.Create(file + PartialDownloadExtension))
						{
							byte[] buffer = new byte[BufferSize];
							long received = 0;
							int read;
							while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
							{
								cancellation.Token.ThrowIfCancellationRequested();
								target.Write(buffer, 0, read);
								received += read;
								progress(total > 0 ? (int)(received * 100 / total) : 0, received, total);
							}
						}
					}
					File.Move(file + PartialDownloadExtension, file, true);
					completed(null);
				}
				catch (Exception ex) when (ex is HttpRequestException || ex is IOException || ex is InvalidOperationException || ex is FormatException || ex is OperationCanceledException || ex is UnauthorizedAccessException)
				{
					completed(ex);
				}
			});
			return cancellation.Cancel;
		}

		static HttpRequestMessage request(HttpMethod method, string address)
		{
			HttpRequestMessage message = new HttpRequestMessage(method, address);
			message.Headers.TryAddWithoutValidation(AuthHeaderKey, AuthHeaderValue);
			return message;
		}
		#endregion
	}
}
