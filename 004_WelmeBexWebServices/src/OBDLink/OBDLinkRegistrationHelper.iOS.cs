using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Xml.Serialization;
using WelmeBex.WebServices;

namespace WelmeBex.WebServices.OBDLink
{
	public static class OBDLinkRegistrationHelper
	{
		private static string webserviceUrl;
		private static readonly string XmlContentType;
		private static readonly string Put;
		private static string registerMethod;
		private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		/// <summary>
		/// Setter only; the value is kept in webserviceUrl for later requests.
		/// </summary>
		public static string WebServiceUrl
		{
			set
			{
				webserviceUrl = value;
			}
		}

		/// <summary>
		/// Name of the service method used when registering.
		/// </summary>
		public static string RegisterMethod
		{
			set
			{
				registerMethod = value;
			}
		}

		/// <summary>
		/// Sends the registration, written as XML, with a PUT to the service's register method (WebServiceUrl
		/// followed by RegisterMethod). True when the service accepts it; otherwise false, and failure says why.
		/// </summary>
		public static bool RegisterDeviceiOS(OBDLinkiOSRegistration registrationInformation, out string failure)
		{
			Uri address;
			if (string.IsNullOrWhiteSpace(webserviceUrl) || !Uri.TryCreate(webserviceUrl + registerMethod, UriKind.Absolute, out address)
				|| (address.Scheme != Uri.UriSchemeHttp && address.Scheme != Uri.UriSchemeHttps))
			{
				failure = "No web address of the registration service is set.";
				return false;
			}

			byte[] body;
			using (MemoryStream stream = new MemoryStream())
			{
				WebServiceHelper.SerializeToXml(registrationInformation, stream);
				body = stream.ToArray();
			}

			using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, address))
			{
				request.Content = new ByteArrayContent(body);
				request.Content.Headers.ContentType = new MediaTypeHeaderValue(System.Net.Mime.MediaTypeNames.Text.Xml);
				try
				{
					using (HttpResponseMessage response = httpClient.Send(request))
					{
						if (response.IsSuccessStatusCode)
						{
							failure = null;
							return true;
						}
						failure = string.Format(CultureInfo.InvariantCulture, "The registration service answered {0} ({1}).", (int)response.StatusCode, response.ReasonPhrase);
						return false;
					}
				}
				catch (HttpRequestException ex)
				{
					failure = "The registration service could not be reached: " + ex.Message;
					return false;
				}
				catch (TaskCanceledException)
				{
					failure = "The registration service did not answer in time.";
					return false;
				}
			}
		}

	}
}
