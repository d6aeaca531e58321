/*
 * Sends objects as XML by HTTP PUT. PutAsXml checks the address, serializes the body in memory
 * through SerializeToXml and sends it on one shared HttpClient, reporting the outcome as true or
 * false with a failure message.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using Preserve = WelmeBex.PreserveAttribute;

namespace WelmeBex.WebServices
{
	public static class WebServiceHelper
	{
		/// <summary>
		/// Shared by all calls; a request running past 30 seconds lands in the
		/// TaskCanceledException handler.
		/// </summary>
		private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SerializeToXml(Object data, Stream stream)
		{
			// Uses the runtime type, so an OBDLinkiOSRegistration is written with its Build
			// element and its own root name. Null data throws NullReferenceException.
			new XmlSerializer(data.GetType()).Serialize(stream, data);
		}

		/// <summary>
		/// Sends the data, written as XML, with a PUT to the address (a web address, http or https). True when the
		/// service accepts it; otherwise false, and failure says why, naming the service as serviceName.
		/// </summary>
		public static bool PutAsXml(string address, Object data, string serviceName, out string failure)
		{
			Uri uri;
			if (string.IsNullOrWhiteSpace(address) || !Uri.TryCreate(address, UriKind.Absolute, out uri)
				|| (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
			{
				failure = "No web address of the " + serviceName + " is set.";
				return false;
			}

			byte[] body;
			using (MemoryStream stream = new MemoryStream())
			{
				// This sits outside the try below, so a serialization error reaches the caller
				// instead of becoming a failure message.
				SerializeToXml(data, stream);
				body = stream.ToArray();
			}

			using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, uri))
			{
				request.Content = new ByteArrayContent(body);
				request.Content.Headers.ContentType = new MediaTypeHeaderValue(System.Net.Mime.MediaTypeNames.Text.Xml);
				try
				{
					using (HttpResponseMessage response = httpClient.Send(request))
					{
						// Any 2xx status counts as accepted. Otherwise a 404, for example, yields
						// "The registration service answered 404 (Not Found)."
						if (response.IsSuccessStatusCode)
						{
							failure = null;
							return true;
						}
						failure = string.Format(CultureInfo.InvariantCulture, "The {0} answered {1} ({2}).", serviceName, (int)response.StatusCode, response.ReasonPhrase);
						return false;
					}
				}
				catch (HttpRequestException ex)
				{
					failure = "The " + serviceName + " could not be reached: " + ex.Message;
					return false;
				}
				catch (TaskCanceledException)
				{
					failure = "The " + serviceName + " did not answer in time.";
					return false;
				}
			}
		}
	}
}
