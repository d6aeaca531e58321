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

	}
}
