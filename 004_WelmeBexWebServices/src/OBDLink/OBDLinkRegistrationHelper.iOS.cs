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
			return WebServiceHelper.PutAsXml(webserviceUrl + registerMethod, registrationInformation, "registration service", out failure);
		}

	}
}
